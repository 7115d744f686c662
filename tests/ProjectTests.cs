/*
 * Round-trips one DAP_INFO through AGE_WRITE_PROJECT and AE_EXTRACT_AGX. Afterwards the JSON path
 * given is gone, and the entry is read back from the file of the same name with the .AGX
 * extension, with file, group and offset unchanged.
 */
using System.Collections.Generic;
using System.IO;
using AGE;
using Xunit;

[Collection("AGE")]
public class ProjectTests
{
    [Fact]
    public void AGE_WRITE_PROJECT_zips_to_AGX_and_AE_EXTRACT_AGX_reads_it_back()
    {
        string json = Path.GetFullPath("p.json");
        AGENGINE.AGE_WRITE_PROJECT(json, new List<AGENGINE.DAP_INFO> { new AGENGINE.DAP_INFO { DAP_FILE = "a.tif", DAP_GROUP = 3, OFFSET = 1.5 } });

        Assert.False(File.Exists(json));
        var back = AGENGINE.AE_EXTRACT_AGX(Path.ChangeExtension(json, ".AGX"));
        var d = Assert.Single(back);
        Assert.Equal("a.tif", d.DAP_FILE);
        Assert.Equal(3, d.DAP_GROUP);
        Assert.Equal(1.5, d.OFFSET);
    }
}
