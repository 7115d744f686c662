// Stand-in for Microsoft.Office.Interop.Word (Word is a host program that is not rebuilt): only the
// members the library calls, working on the .docx file itself. Documents.Open reads the package,
// Selection.Find.Execute replaces text in the document body (word/document.xml, within each text
// run), Document.SaveAs writes the package with the changed body, Quit closes nothing.
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        void Quit();
    }

    public class Application : _Application
    {
        public Documents Documents { get; }
        public Selection Selection { get; }
        internal Document ActiveDocument;

        public Application()
        {
            Documents = new Documents(this);
            Selection = new Selection(this);
        }

        public void Quit() { ActiveDocument = null; }
    }

    public class Documents
    {
        readonly Application app;
        internal Documents(Application app) { this.app = app; }

        public Document Open(string FileName) => app.ActiveDocument = new Document(FileName);
    }

    public class Document
    {
        const string BODY = "word/document.xml";
        readonly byte[] package;
        internal readonly XDocument Body;

        internal Document(string fileName)
        {
            package = File.ReadAllBytes(fileName);
            using (var zip = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read))
            using (var s = zip.GetEntry(BODY).Open())
                Body = XDocument.Load(s);
        }

        /// <summary>Writes the opened package to FileName with the current body.</summary>
        public void SaveAs(string FileName)
        {
            using (var outp = new FileStream(FileName, FileMode.Create))
            using (var dst = new ZipArchive(outp, ZipArchiveMode.Create))
            using (var src = new ZipArchive(new MemoryStream(package), ZipArchiveMode.Read))
            {
                foreach (var e in src.Entries)
                {
                    using (var d = dst.CreateEntry(e.FullName).Open())
                    {
                        if (e.FullName == BODY) Body.Save(d);
                        else using (var s = e.Open()) s.CopyTo(d);
                    }
                }
            }
        }
    }

    public class Selection
    {
        public Find Find { get; }
        internal Selection(Application app) { Find = new Find(app); }
    }

    public class Find
    {
        static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        readonly Application app;
        internal Find(Application app) { this.app = app; }

        /// <summary>
        /// Finds FindText in the text runs of the active document's body (MatchCase and
        /// MatchWholeWord honoured) and, when Replace is 1 (one) or 2 (all), puts ReplaceWith in
        /// its place. Returns whether it was found. The other options are Word's and do nothing here.
        /// </summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKashida, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl)
        {
            string pattern = Regex.Escape((string)FindText);
            if ((bool)MatchWholeWord) pattern = @"(?<!\w)" + pattern + @"(?!\w)";
            var rx = new Regex(pattern, (bool)MatchCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            int replace = (int)Replace;
            string with = (string)ReplaceWith;
            bool found = false;
            foreach (var t in app.ActiveDocument.Body.Descendants(W + "t").ToList())
            {
                if (!rx.IsMatch(t.Value)) continue;
                found = true;
                if (replace == 0) break;
                t.Value = rx.Replace(t.Value, m => with, replace == 1 ? 1 : -1);
                t.SetAttributeValue(XNamespace.Xml + "space", "preserve");
                if (replace == 1) break;
            }
            return found;
        }
    }
}
