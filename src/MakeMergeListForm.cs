/*
 * Checks a list of paths on a worker thread and, for each readable PDF, appends a row with file
 * name, page count and path to the caller's grid. Every grid and progress-bar update, and the
 * final close, is marshalled back to the UI thread through Invoke. Once the loop ends, the count
 * of added files decides the dialog result.
 */
namespace PdfMerger
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Modal progress dialog that appends rows to the caller's grid from a worker thread. It closes
    /// with OK only if every given path ends in .pdf and can be read as a PDF.
    /// </summary>
    public class MakeMergeListForm : Form
    {
        private string[] mFileList;
        private DataGridView dgvList;
        private Thread mThread;
        /// <summary>
        /// Files added so far; written only by the worker, and read in Exit after the loop ends.
        /// </summary>
        private int mCurrentCount;
        private IContainer components;
        private Label lbMessage;
        private ProgressBar progressBar1;

        public MakeMergeListForm(DataGridView dgv, string[] fileList)
        {
            this.InitializeComponent();
            this.mFileList = fileList;
            this.dgvList = dgv;
        }

        /// <summary>
        /// The worker starts from Load, when the window handle already exists, so its Invoke calls
        /// have a target.
        /// </summary>
        private void MakeMergeListForm_Load(object sender, EventArgs e)
        {
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = this.mFileList.Length;
            this.progressBar1.Step = 1;
            this.mThread = new Thread(this.addToListThread);
            this.mThread.Start();
        }

        /// <summary>
        /// If reading the page count throws, no row is added and the exception reaches
        /// addToListThread.
        /// </summary>
        private void addFileName(string fileName)
        {
            // The file is parsed here on the worker thread, so the dialog doesn't freeze.
            int pageCount = PDFInfoHelper.getPageCount(fileName);
            base.Invoke((MethodInvoker)delegate
            {
                this.dgvList.Rows.Add(Path.GetFileName(fileName), pageCount, fileName);
            });
        }

        private void setProgressBar(int value)
        {
            base.Invoke((MethodInvoker)delegate
            {
                this.progressBar1.Value = value;
            });
        }

        /// <summary>
        /// Example: three paths with one .txt give a count of 2, not 3, so the result is Abort even
        /// though two rows were added.
        /// </summary>
        private void Exit()
        {
            base.Invoke((MethodInvoker)delegate
            {
                if (this.mCurrentCount == this.mFileList.Length)
                {
                    base.DialogResult = DialogResult.OK;
                }
                else
                {
                    base.DialogResult = DialogResult.Abort;
                }
                base.Close();
            });
        }

        private void addToListThread()
        {
            foreach (string fileName in this.mFileList)
            {
                // ToLower makes the check case-insensitive, so .PDF passes; other paths are
                // skipped without advancing the bar.
                if (Path.GetExtension(fileName).ToLower() == ".pdf")
                {
                    try
                    {
                        this.addFileName(fileName);
                    }
                    catch (Exception)
                    {
                        // A corrupt, locked or unreadable file is skipped like a non-PDF path.
                        continue;
                    }
                    this.setProgressBar(++this.mCurrentCount);
                }
            }
            this.Exit();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MakeMergeListForm));
            this.lbMessage = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            this.lbMessage.AutoSize = true;
            this.lbMessage.Location = new System.Drawing.Point(19, 31);
            this.lbMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(79, 17);
            this.lbMessage.TabIndex = 0;
            this.lbMessage.Text = "Processing...";
            this.progressBar1.Location = new System.Drawing.Point(12, 62);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(260, 29);
            this.progressBar1.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 122);
            this.ControlBox = false;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lbMessage);
            this.Font = new System.Drawing.Font("Calibri", 8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.Name = "MakeMergeListForm";
            this.Text = "Waiting....";
            this.Load += new System.EventHandler(this.MakeMergeListForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
