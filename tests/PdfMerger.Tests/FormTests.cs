/*
 * xUnit builds a new instance per test, so each test gets its own shown Form1 and its own random
 * temp folder, and Dispose removes both. Private controls and handlers are reached by reflection
 * under their field names. In the generated PDFs, file k is 200 + k wide and page p is 100 + p
 * high, so the merged output's page sizes show which file and page each came from.
 */
namespace PdfMerger.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using iTextSharp.text;
    using iTextSharp.text.pdf;
    using Xunit;

    /// <summary>
    /// Drives Form1 and its dialogs as Program starts them, on PDFs written here with iTextSharp.
    /// </summary>
    public class FormTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly Form1 form = new Form1();

        public FormTests()
        {
            Directory.CreateDirectory(this.dir);
            // Showing the form runs its Load and makes it visible, which the start test checks.
            this.form.Show();
        }

        public void Dispose()
        {
            this.form.Dispose();
            Directory.Delete(this.dir, true);
        }

        private T Field<T>(string name)
        {
            // GetField returns null for an unknown name, so a misspelled field fails here with a
            // NullReferenceException.
            return (T)typeof(Form1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.form);
        }

        private DataGridView Grid => this.Field<DataGridView>("dgvMergeList");

        /// <summary>Writes a PDF whose page k is <paramref name="width"/> wide and 100 + k high.</summary>
        private string MakePdf(string name, int width, int pages)
        {
            string path = Path.Combine(this.dir, name);
            using (FileStream stream = new FileStream(path, FileMode.Create))
            {
                // The opening size already matches page 1's height of 101, so page 1 comes out
                // right whether or not the first NewPage starts a fresh page; each later size
                // applies from the NewPage that follows it.
                Document document = new Document(new Rectangle(width, 101));
                PdfWriter.GetInstance(document, stream);
                document.Open();
                for (int page = 1; page <= pages; page++)
                {
                    document.SetPageSize(new Rectangle(width, 100 + page));
                    document.NewPage();
                    document.Add(new Paragraph("page " + page));
                }
                document.Close();
            }
            return path;
        }

        private string[] MakeThreePdfs()
        {
            // Widths 201, 202 and 203 with 1, 2 and 3 pages keep every page of the three files
            // distinct.
            return new[] { this.MakePdf("a.pdf", 201, 1), this.MakePdf("b.pdf", 202, 2), this.MakePdf("c.pdf", 203, 3) };
        }

        private DialogResult AddToGrid(params string[] paths)
        {
            // The tests below expect OK when every path was added and Abort when any path was
            // skipped.
            return new MakeMergeListForm(this.Grid, paths).ShowDialog();
        }

        private string[] GridNames()
        {
            return this.Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colFileName"].Value).ToArray();
        }

        private void Click(string button, int selectedRow)
        {
            // Clearing the selection first leaves only this row selected for the button to act on.
            this.Grid.ClearSelection();
            this.Grid.Rows[selectedRow].Cells[0].Selected = true;
            this.Field<Button>(button).PerformClick();
        }

        [Fact]
        public void StartShowsWindowWithImagesAndIcon()
        {
            Assert.True(this.form.Visible);
            Assert.Equal("PDF Merger", this.form.Text);
            Assert.NotNull(this.form.Icon);
            Assert.NotNull(this.Field<PictureBox>("Toppicture").Image);
            Assert.NotNull(this.Field<Button>("btStartMerge").Image);
            Assert.NotNull(this.Field<Button>("btListRowRemove").BackgroundImage);
        }

        [Fact]
        public void AddFillsRowsInInputOrderAndSkipsNonPdfAndUnreadable()
        {
            string[] paths = this.MakeThreePdfs();
            Assert.Equal(DialogResult.OK, this.AddToGrid(paths));
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf" }, this.GridNames());
            Assert.Equal(new object[] { 1, 2, 3 }, this.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["colPageCount"].Value));
            Assert.Equal(paths, this.Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colAbsoluteFilePath"].Value));

            string notes = Path.Combine(this.dir, "notes.txt");
            File.WriteAllText(notes, "not a pdf");
            // The text file is skipped, but a.pdf before it is still appended, and the dialog
            // reports Abort.
            Assert.Equal(DialogResult.Abort, this.AddToGrid(paths[0], notes));
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf", "a.pdf" }, this.GridNames());

            string broken = Path.Combine(this.dir, "broken.pdf");
            File.WriteAllText(broken, "not a pdf");
            // Here the unreadable file comes first, and b.pdf after it is still added.
            Assert.Equal(DialogResult.Abort, this.AddToGrid(broken, paths[1]));
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf", "a.pdf", "b.pdf" }, this.GridNames());
        }

        [Fact]
        public void DropAddsFileDropPaths()
        {
            string[] paths = this.MakeThreePdfs();
            DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, paths), 0, 0, 0, DragDropEffects.All, DragDropEffects.All);
            // Calls the private drop handler directly with a FileDrop payload, so no real drag is
            // needed.
            typeof(Form1).GetMethod("dgvMergeList_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.form, new object[] { this.Grid, e });
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf" }, this.GridNames());
        }

        [Fact]
        public void UpDownRemoveMoveTheSelectedRow()
        {
            this.AddToGrid(this.MakeThreePdfs());
            // Up on the first row and Down on the last row leave the order unchanged.
            this.Click("btListRowUp", 0);
            this.Click("btListRowDown", 2);
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf" }, this.GridNames());
            this.Click("btListRowUp", 1);
            Assert.Equal(new[] { "b.pdf", "a.pdf", "c.pdf" }, this.GridNames());
            this.Click("btListRowDown", 0);
            Assert.Equal(new[] { "a.pdf", "b.pdf", "c.pdf" }, this.GridNames());
            this.Click("btListRowRemove", 1);
            Assert.Equal(new[] { "a.pdf", "c.pdf" }, this.GridNames());
        }

        [Fact]
        public void MergeWritesEveryPageInGridOrder()
        {
            this.AddToGrid(this.MakeThreePdfs());
            // Moving c.pdf up gives a, c, b, so the expected sizes run a's page 1, then c's pages
            // 1 to 3, then b's pages 1 and 2.
            this.Click("btListRowUp", 2);
            List<string> list = this.Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["colAbsoluteFilePath"].Value).ToList();
            string output = Path.Combine(this.dir, "out.pdf");
            Assert.Equal(DialogResult.OK, new PDFMergerForm(list, output).ShowDialog());

            PdfReader reader = new PdfReader(output);
            List<string> pages = Enumerable.Range(1, reader.NumberOfPages).Select(p => reader.GetPageSize(p)).Select(r => $"{r.Width}x{r.Height}").ToList();
            reader.Close();
            Assert.Equal(new[] { "201x101", "203x101", "203x102", "203x103", "202x101", "202x102" }, pages);

            string broken = Path.Combine(this.dir, "broken.pdf");
            File.WriteAllText(broken, "not a pdf");
            list.Add(broken);
            // Appending the unreadable file makes the worker fail, and the dialog closes with a
            // result other than OK.
            Assert.NotEqual(DialogResult.OK, new PDFMergerForm(list, output).ShowDialog());
        }

        [Fact]
        public void LinkButtonHandsAddressToBrowser()
        {
            // The stubs folder sits five levels above the test binaries, and putting it first on
            // PATH makes its browser the one found before any other.
            string stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../stubs"));
            string log = Path.Combine(this.dir, "browser.log");
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("IEXPLORE_LOG", log);
            this.Field<Button>("button1").PerformClick();
            // Polls up to 100 times at 100 ms, about ten seconds in all, because the log is
            // written asynchronously after the click.
            for (int i = 0; i < 100 && !File.Exists(log); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal("http://www.docjoin.example", File.ReadAllText(log).Trim());
        }
    }
}
