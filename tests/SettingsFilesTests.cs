/*
 * Both facts change static state of the engine and put it back. The classification fact points
 * AGE_CLA_FILENAME at a file and round-trips entries through write and read. The zone fact saves
 * the current EPSG code and description, runs the switch, and then restores both in memory and in
 * the COO_01 and COO_02 registry keys, clearing CSSYS_UPDATE.
 */
using System.IO;
using AGE;
using Newtonsoft.Json.Linq;
using Xunit;

// The classification file the host names, and the UTM zone switch that reads
// C:\TECGRAF\AGENGINE\CONFIG\COORDINATE_SYSTEMS.txt and stores the new system in the registry.
[Collection("AGE")]
public class SettingsFilesTests
{
    [Fact]
    public void Classification_is_written_with_type_and_group_and_read_back()
    {
        AGENGINE.AGE_CLA_FILENAME = Path.GetFullPath("c:/tecgraf/agengine/data/classification.json");
        AGENGINE.AGE_READ_CLASSIFICATION();
        AGENGINE.AGE_ADD_CLASSIFICATION(new APObject { Code = "A1" }, false, false, false, "BEX");
        AGENGINE.AGE_ADD_CLASSIFICATION(new APObject { Code = "A2" }, false, false, false, "BIP");
        AGENGINE.AGE_ADD_CLASSIFICATION(new APObject { Code = "A3" }, false, false, false, "BIN");
        // Removing "a3" takes out the entry coded "A3", so the code match ignores case, which the
        // count of 2 confirms.
        AGENGINE.AGE_REMOVE_CLASSIFICATION("a3");
        AGENGINE.AGE_WRITE_CLASSIFICATION();

        var objs = (JArray)JObject.Parse(File.ReadAllText(AGENGINE.AGE_CLA_FILENAME))["APObjects"];
        Assert.Equal(2, objs.Count);
        Assert.Equal(("BEX", "LIMITE EXTERNO"), ((string)objs[0]["Type"], (string)objs[0]["Group"]));
        // BIP shares BIN's group, upper-cased like every other group.
        Assert.Equal(("BIP", "LIMITE INTERNO"), ((string)objs[1]["Type"], (string)objs[1]["Group"]));

        // With the in-memory data cleared, the final check sees only what the read loaded from the
        // file, not the objects added above.
        AGENGINE._CLA_DATA = null;
        AGENGINE.AGE_READ_CLASSIFICATION();
        Assert.Equal("A2", AGENGINE._CLA_DATA.APObjects[1].Code);
    }

    [Fact]
    public void Zone_switch_keeps_the_same_zone_and_stores_a_new_one_on_Yes()
    {
        string code = COORDINATES.AE_EPSG_CODE, desc = COORDINATES.AE_EPSG_DESCRIPTION;
        COORDINATES.AE_EPSG_DESCRIPTION = "WGS 84 / UTM zone 23S";
        // Longitude -47.06 falls in UTM zone 23 (-48 to -42), the zone already set, so the call
        // returns without showing a box.
        Assert.Equal((true, 1), AGENGINE.AGE_CSYS_AUTO(-22.9, -47.06));

        UI.ANSWER_BOX();
        // Longitude -51.5 falls in zone 22 (-54 to -48). The box offering the switch is answered
        // with its default button, and the code, the description, both registry keys and
        // CSSYS_UPDATE all change.
        Assert.Equal((true, 1), AGENGINE.AGE_CSYS_AUTO(-22.9, -51.5));
        Assert.Equal(("32722", "WGS 84 / UTM zone 22S"), (COORDINATES.AE_EPSG_CODE, COORDINATES.AE_EPSG_DESCRIPTION));
        Assert.Equal(("32722", "WGS 84 / UTM zone 22S"), (AGENGINE.AGE_GETKEY("COO_01", ""), AGENGINE.AGE_GETKEY("COO_02", "")));
        Assert.True(AGENGINE.CSSYS_UPDATE);

        COORDINATES.AE_EPSG_CODE = code; COORDINATES.AE_EPSG_DESCRIPTION = desc;
        AGENGINE.AGE_SETKEY("COO_01", code); AGENGINE.AGE_SETKEY("COO_02", desc);
        AGENGINE.CSSYS_UPDATE = false;
    }
}
