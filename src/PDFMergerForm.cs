/*
 * Load sizes the progress bar to the number of files and starts a worker thread that merges them
 * with iTextSharp's PdfCopy. The worker never touches controls itself; it routes each progress
 * update and the final close through Invoke onto the UI thread. The result starts as Abort and
 * becomes OK only after the output stream is closed, and Exit runs on both paths.
 */
namespace PdfMerger
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using iTextSharp.text;
    using iTextSharp.text.pdf;

    /// <summary>
    /// Modal progress dialog that writes every page of the given PDFs, in list order, into one file
    /// from a worker thread. It closes with OK once the file is written, else with Abort.
    /// </summary>
    public class PDFMergerForm : Form
    {
        private List<string> mFileList;
        private string mOutputPath;
        private Thread mThread;
        private IContainer components;
        private Label lbMessage;
        private ProgressBar progressBar1;

        public PDFMergerForm(List<string> fileList, string outputPath)
        {
            this.InitializeComponent();
            this.mFileList = fileList;
            this.mOutputPath = outputPath;
        }

        private void PDFMergerForm_Load(object sender, EventArgs e)
        {
            this.progressBar1.Minimum = 0;
            // One step per file: with three files the bar runs from 0 to 3 and reaches 3 as the
            // last file finishes.
            this.progressBar1.Maximum = this.mFileList.Count;
            this.progressBar1.Step = 1;
            this.mThread = new Thread(this.mergeThread);
            this.mThread.Start();
        }

        private void setProgressBar(int value)
        {
            // Invoke blocks the worker until the UI thread has set the value.
            base.Invoke((MethodInvoker)delegate
            {
                this.progressBar1.Value = value;
            });
        }

        private void Exit(DialogResult result)
        {
            base.Invoke((MethodInvoker)delegate
            {
                base.DialogResult = result;
                base.Close();
            });
        }

        private void mergeThread()
        {
            // Any exception skips the assignment to OK, so this default is what Exit receives.
            DialogResult result = DialogResult.Abort;
            try
            {
                using (FileStream stream = new FileStream(this.mOutputPath, FileMode.Create))
                {
                    Document document = new Document();
                    // PdfCopy imports pages as they are, so each page keeps its own size in the
                    // output.
                    PdfCopy copy = new PdfCopy(document, stream);
                    document.Open();
                    int count = 0;
                    foreach (string fileName in this.mFileList)
                    {
                        PdfReader reader = new PdfReader(fileName);
                        // PdfReader numbers pages from 1.
                        for (int page = 1; page <= reader.NumberOfPages; page++)
                        {
                            copy.AddPage(copy.GetImportedPage(reader, page));
                        }
                        reader.Close();
                        // The pre-increment means the bar shows 1 once the first file is copied.
                        this.setProgressBar(++count);
                    }
                    // Closing the document finishes the PDF before the using block closes the
                    // stream.
                    document.Close();
                }
                result = DialogResult.OK;
            }
            catch
            {
            }
            // This is reached after success or after any exception, so the dialog always closes.
            this.Exit(result);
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
            this.lbMessage = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            this.lbMessage.AutoSize = true;
            this.lbMessage.Location = new System.Drawing.Point(19, 31);
            this.lbMessage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(79, 17);
            this.lbMessage.TabIndex = 0;
            this.lbMessage.Text = "Merging...";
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
            this.Margin = new System.Windows.Forms.Padding(2, 4, 2, 4);
            this.Name = "PDFMergerForm";
            this.Text = "Waiting....";
            this.Load += new System.EventHandler(this.PDFMergerForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
