/*
 * Drives AGE_MEMORIAL through its save dialog and checks the saved Word file by opening it as a
 * zip and reading word/document.xml as text. The first test answers the Mono SaveFileDialog form
 * by filling in its name box and clicking Save. The second holds the chosen file open, so the save
 * fails and an IOException must reach the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using AGE;
using NetTopologySuite.Geometries;
using Xunit;

[Collection("AGE")]
public class MemorialTests
{
    [Fact]
    public void AGE_MEMORIAL_fills_the_template_and_saves_it_where_the_user_picks()
    {
        string saved = Path.GetFullPath("saida.docx");
        // Under Mono the SaveFileDialog is a form: type the name and press Save.
        UI.ANSWER<Form>(f =>
        {
            var all = new List<Control> { f };
            // The list grows while it is walked, so every nested control is reached.
            for (int i = 0; i < all.Count; i++) all.AddRange(all[i].Controls.Cast<Control>());
            // The control of exactly type ComboBox with DropDown style is the editable name box.
            all.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = saved;
            all.OfType<Button>().First(b => b.Text == "Save").PerformClick();
        });
        var segs = new List<List<string>> {
            new List<string> { "1 - 2", "100.00", "S 90d 0' 0\" E" }, new List<string> { "2 - 3", "100.00", "N 0d 0' 0\" E" },
            new List<string> { "3 - 4", "100.00", "N 90d 0' 0\" W" }, new List<string> { "4 - 1", "100.00", "S 0d 0' 0\" E" } };

        // The ring is a 100 x 100 square: 10000 m² is 1.00 ha, and four 100 m sides make 400 m.
        AGENGINE.AGE_MEMORIAL(segs, new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 100), new Coordinate(0, 100) }, "memorial.docx");

        string text;
        using (var zip = ZipFile.OpenRead(saved))
        using (var r = new StreamReader(zip.GetEntry("word/document.xml").Open()))
            text = r.ReadToEnd();
        Assert.Contains("Área: 1.00 ha", text);
        Assert.Contains("Perímetro: 400.00 m", text);
        Assert.Contains("segue com S 90d 0' 0\" E e 100.00 m até o vértice 2; N 0d 0' 0\" E e 100.00 m até o vértice 3;", text);
        Assert.Contains("até o vértice 1; </w:t>", text);
        Assert.DoesNotContain("@", text);
    }

    [Fact]
    public void AGE_MEMORIAL_reports_a_save_that_fails()
    {
        // The picked file is held open elsewhere, so saving fails and the error reaches the caller.
        string saved = Path.GetFullPath("locked.docx");
        // FileShare.None keeps every other open of the file out until the using block ends.
        using (var held = new FileStream(saved, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
        {
            UI.ANSWER_FILE(saved);
            UI.ANSWER_BOX(DialogResult.Yes);
            var segs = new List<List<string>> { new List<string> { "1 - 2", "100.00", "S 90d 0' 0\" E" } };
            Assert.ThrowsAny<IOException>(() => AGENGINE.AGE_MEMORIAL(segs, new List<Coordinate> { new Coordinate(0, 0), new Coordinate(100, 0), new Coordinate(100, 100) }, "memorial.docx"));
        }
    }
}
