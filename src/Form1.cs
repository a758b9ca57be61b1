/*
 * Window of a PDF merger where a grid holds the file list, one row per file with name, page count
 * and full path, and row order is the merge order. Files arrive from the open dialog or by drag
 * and drop. Both hand the paths and the grid to MakeMergeListForm, which appends the rows itself.
 * The up, down and remove buttons act on the row owning the first selected cell. Merging reads the
 * path column top to bottom, passes it with the chosen output name to PDFMergerForm, and opens the
 * result when that dialog returns OK.
 */
namespace PdfMerger
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    public class Form1 : Form
    {
        private IContainer components;
        private Button btAddPdfs;
        /// <summary>
        /// Hidden from the start; its text is built from the grid's row count and then copied into
        /// rtbMessage.
        /// </summary>
        private Label lbAddInfo;
        private DataGridView dgvMergeList;
        private Button btListRowUp;
        private Button btListRowDown;
        private Button btListRowRemove;
        private Button btStartMerge;
        private OpenFileDialog openFileDialog1;
        private SaveFileDialog saveFileDialog1;
        private RichTextBox rtbMessage;
        private DataGridViewTextBoxColumn colFileName;
        private DataGridViewTextBoxColumn colPageCount;
        private DataGridViewTextBoxColumn colAbsoluteFilePath;
        private PictureBox Toppicture;
        private Button button1;
        private Panel panel1;

        public Form1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Finishes the grid setup. Fill weights 4, 2 and 4 split the width 40%, 20% and 40% across
        /// name, pages and path. Turning off AllowUserToAddRows keeps Rows.Count equal to the
        /// number of files, so no empty placeholder row reaches the merge loop or the last-row
        /// check in btListRowDown_Click.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            this.dgvMergeList.Columns["colAbsoluteFilePath"].Visible = true;
            this.dgvMergeList.RowHeadersVisible = false;
            this.dgvMergeList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            foreach (DataGridViewColumn col in this.dgvMergeList.Columns)
            {
                col.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }
            this.dgvMergeList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvMergeList.Columns["colFileName"].FillWeight = 4f;
            this.dgvMergeList.Columns["colPageCount"].FillWeight = 2f;
            this.dgvMergeList.Columns["colAbsoluteFilePath"].FillWeight = 4f;
            this.dgvMergeList.AllowUserToAddRows = false;
        }

        private void btAddPdfs_Click(object sender, EventArgs e)
        {
            this.openFileDialog1.Filter = "PDF Files|*.pdf";
            this.openFileDialog1.Multiselect = true;
            this.openFileDialog1.DefaultExt = ".pdf";
            this.openFileDialog1.Title = "Select Files";
            if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The dialog adds rows on its own thread and returns OK only if every selected
                // path was added. On any other result, rows for the readable files may already be
                // in the grid.
                MakeMergeListForm makeMergeListForm = new MakeMergeListForm(this.dgvMergeList, this.openFileDialog1.FileNames);
                if (makeMergeListForm.ShowDialog() == DialogResult.OK)
                {
                    // Rows.Count is the grid's total, so it includes rows from earlier adds.
                    this.lbAddInfo.Text = $"{this.dgvMergeList.Rows.Count}개가 추가되었습니다.";
                    this.rtbMessage.Text = this.lbAddInfo.Text;
                }
                else
                {
                    this.rtbMessage.Text = "Files Added";
                }
            }
        }

        private void btListRowUp_Click(object sender, EventArgs e)
        {
            DataGridView g = this.dgvMergeList;
            try
            {
                // Throws when nothing is selected; the empty catch turns that into a no-op.
                int rowIndex = g.SelectedCells[0].OwningRow.Index;
                if (rowIndex == 0)
                {
                    return;
                }
                int colIndex = g.SelectedCells[0].OwningColumn.Index;
                DataGridViewRowCollection rows = g.Rows;
                DataGridViewRow row = rows[rowIndex];
                // Removing the row and inserting it one index lower swaps it with the row above:
                // row 2 becomes row 1, and the old row 1 slides to 2.
                rows.Remove(row);
                rows.Insert(rowIndex - 1, row);
                g.ClearSelection();
                // Reselecting the moved row's cell in the same column lets repeated clicks keep
                // moving the same file.
                g.Rows[rowIndex - 1].Cells[colIndex].Selected = true;
            }
            catch
            {
            }
        }

        private void btListRowDown_Click(object sender, EventArgs e)
        {
            DataGridView g = this.dgvMergeList;
            try
            {
                int rowCount = g.Rows.Count;
                int rowIndex = g.SelectedCells[0].OwningRow.Index;
                // The last row has index rowCount - 1 and cannot move down.
                if (rowIndex == rowCount - 1)
                {
                    return;
                }
                int colIndex = g.SelectedCells[0].OwningColumn.Index;
                DataGridViewRowCollection rows = g.Rows;
                DataGridViewRow row = rows[rowIndex];
                rows.Remove(row);
                rows.Insert(rowIndex + 1, row);
                g.ClearSelection();
                g.Rows[rowIndex + 1].Cells[colIndex].Selected = true;
            }
            catch
            {
            }
        }

        private void btListRowRemove_Click(object sender, EventArgs e)
        {
            DataGridView g = this.dgvMergeList;
            try
            {
                // Only the row owning the first selected cell is removed, even when several rows
                // are selected.
                int rowIndex = g.SelectedCells[0].OwningRow.Index;
                DataGridViewRowCollection rows = g.Rows;
                DataGridViewRow row = rows[rowIndex];
                rows.Remove(row);
            }
            catch
            {
            }
        }

        private void btStartMerge_Click(object sender, EventArgs e)
        {
            // An empty list returns before the save dialog opens.
            if (this.dgvMergeList.Rows.Count == 0)
            {
                return;
            }
            this.saveFileDialog1.Filter = "PDF File|*.pdf";
            if (this.saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            List<string> list = new List<string>();
            // Grid order is merge order, so paths are collected top to bottom.
            foreach (DataGridViewRow row in this.dgvMergeList.Rows)
            {
                list.Add((string)row.Cells["colAbsoluteFilePath"].Value);
            }
            this.rtbMessage.ForeColor = Color.Green;
            this.rtbMessage.Text = "Processing....\n";
            PDFMergerForm pdfMergerForm = new PDFMergerForm(list, this.saveFileDialog1.FileName);
            if (pdfMergerForm.ShowDialog() == DialogResult.OK)
            {
                this.rtbMessage.AppendText("Combined");
                Process.Start(this.saveFileDialog1.FileName);
            }
            else
            {
                this.rtbMessage.AppendText("Failure");
            }
        }

        private void dgvMergeList_DragEnter(object sender, DragEventArgs e)
        {
            // Any drag is accepted; dropped paths that are not PDFs are filtered later by
            // MakeMergeListForm's extension check.
            e.Effect = DragDropEffects.All;
        }

        private void dgvMergeList_DragDrop(object sender, DragEventArgs e)
        {
            // FileDrop data is the array of dropped file paths, and it goes through the same
            // dialog as the Add button.
            string[] fileList = (string[])e.Data.GetData(DataFormats.FileDrop, autoConvert: false);
            MakeMergeListForm makeMergeListForm = new MakeMergeListForm(this.dgvMergeList, fileList);
            if (makeMergeListForm.ShowDialog() == DialogResult.OK)
            {
                this.lbAddInfo.Text = $"{this.dgvMergeList.Rows.Count}개가 추가되었습니다.";
                this.rtbMessage.Text = this.lbAddInfo.Text;
            }
            else
            {
                this.rtbMessage.Text = "File Added";
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Launches a browser at the site named in button1's text.
            Process.Start("IEXPLORE.EXE", "http://www.docjoin.example");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. AllowDrop on the grid is what lets the DragEnter and DragDrop
        /// handlers fire, and RowTemplate.ReadOnly keeps added rows from being edited.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.btAddPdfs = new System.Windows.Forms.Button();
            this.lbAddInfo = new System.Windows.Forms.Label();
            this.dgvMergeList = new System.Windows.Forms.DataGridView();
            this.colFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPageCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAbsoluteFilePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btListRowUp = new System.Windows.Forms.Button();
            this.btListRowDown = new System.Windows.Forms.Button();
            this.btListRowRemove = new System.Windows.Forms.Button();
            this.btStartMerge = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.rtbMessage = new System.Windows.Forms.RichTextBox();
            this.Toppicture = new System.Windows.Forms.PictureBox();
            this.button1 = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            ((ISupportInitialize)this.dgvMergeList).BeginInit();
            ((ISupportInitialize)this.Toppicture).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.btAddPdfs.BackColor = System.Drawing.Color.Transparent;
            this.btAddPdfs.BackgroundImage = PdfMerger.Properties.Resources.AddButton;
            this.btAddPdfs.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btAddPdfs.FlatAppearance.BorderSize = 0;
            this.btAddPdfs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btAddPdfs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btAddPdfs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAddPdfs.Font = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.btAddPdfs.ForeColor = System.Drawing.SystemColors.Window;
            this.btAddPdfs.Location = new System.Drawing.Point(12, 16);
            this.btAddPdfs.Margin = new System.Windows.Forms.Padding(0);
            this.btAddPdfs.Name = "btAddPdfs";
            this.btAddPdfs.Size = new System.Drawing.Size(120, 30);
            this.btAddPdfs.TabIndex = 0;
            this.btAddPdfs.Text = "Add PDF Files";
            this.btAddPdfs.UseVisualStyleBackColor = false;
            this.btAddPdfs.Click += new System.EventHandler(this.btAddPdfs_Click);
            this.lbAddInfo.AutoSize = true;
            this.lbAddInfo.Location = new System.Drawing.Point(359, 314);
            this.lbAddInfo.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbAddInfo.Name = "lbAddInfo";
            this.lbAddInfo.Size = new System.Drawing.Size(112, 17);
            this.lbAddInfo.TabIndex = 1;
            this.lbAddInfo.Text = "0개가 추가되었습니다.";
            this.lbAddInfo.Visible = false;
            this.dgvMergeList.AllowDrop = true;
            this.dgvMergeList.AllowUserToResizeColumns = false;
            this.dgvMergeList.AllowUserToResizeRows = false;
            this.dgvMergeList.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgvMergeList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMergeList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleVertical;
            this.dgvMergeList.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this.dgvMergeList.ColumnHeadersHeight = 30;
            this.dgvMergeList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgvMergeList.Columns.AddRange(this.colFileName, this.colPageCount, this.colAbsoluteFilePath);
            this.dgvMergeList.GridColor = System.Drawing.SystemColors.Control;
            this.dgvMergeList.Location = new System.Drawing.Point(10, 60);
            this.dgvMergeList.Margin = new System.Windows.Forms.Padding(0);
            this.dgvMergeList.Name = "dgvMergeList";
            this.dgvMergeList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvMergeList.RowTemplate.Height = 30;
            this.dgvMergeList.RowTemplate.ReadOnly = true;
            this.dgvMergeList.RowTemplate.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvMergeList.Size = new System.Drawing.Size(460, 245);
            this.dgvMergeList.TabIndex = 2;
            this.dgvMergeList.DragDrop += new System.Windows.Forms.DragEventHandler(this.dgvMergeList_DragDrop);
            this.dgvMergeList.DragEnter += new System.Windows.Forms.DragEventHandler(this.dgvMergeList_DragEnter);
            this.colFileName.HeaderText = "FilesName";
            this.colFileName.Name = "colFileName";
            this.colFileName.ReadOnly = true;
            this.colPageCount.HeaderText = "Pages";
            this.colPageCount.Name = "colPageCount";
            this.colPageCount.ReadOnly = true;
            this.colAbsoluteFilePath.HeaderText = "Path";
            this.colAbsoluteFilePath.Name = "colAbsoluteFilePath";
            this.btListRowUp.BackColor = System.Drawing.Color.Transparent;
            this.btListRowUp.BackgroundImage = PdfMerger.Properties.Resources.up;
            this.btListRowUp.FlatAppearance.BorderSize = 0;
            this.btListRowUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btListRowUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btListRowUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btListRowUp.Location = new System.Drawing.Point(190, 17);
            this.btListRowUp.Margin = new System.Windows.Forms.Padding(0);
            this.btListRowUp.Name = "btListRowUp";
            this.btListRowUp.Size = new System.Drawing.Size(30, 30);
            this.btListRowUp.TabIndex = 3;
            this.btListRowUp.UseVisualStyleBackColor = false;
            this.btListRowUp.Click += new System.EventHandler(this.btListRowUp_Click);
            this.btListRowDown.BackColor = System.Drawing.Color.Transparent;
            this.btListRowDown.BackgroundImage = PdfMerger.Properties.Resources.down;
            this.btListRowDown.FlatAppearance.BorderSize = 0;
            this.btListRowDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btListRowDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btListRowDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btListRowDown.Location = new System.Drawing.Point(148, 17);
            this.btListRowDown.Margin = new System.Windows.Forms.Padding(0);
            this.btListRowDown.Name = "btListRowDown";
            this.btListRowDown.Size = new System.Drawing.Size(30, 30);
            this.btListRowDown.TabIndex = 3;
            this.btListRowDown.UseCompatibleTextRendering = true;
            this.btListRowDown.UseVisualStyleBackColor = false;
            this.btListRowDown.Click += new System.EventHandler(this.btListRowDown_Click);
            this.btListRowRemove.BackColor = System.Drawing.Color.Transparent;
            this.btListRowRemove.BackgroundImage = PdfMerger.Properties.Resources.Delete;
            this.btListRowRemove.FlatAppearance.BorderSize = 0;
            this.btListRowRemove.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btListRowRemove.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btListRowRemove.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btListRowRemove.Location = new System.Drawing.Point(235, 17);
            this.btListRowRemove.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btListRowRemove.Name = "btListRowRemove";
            this.btListRowRemove.Size = new System.Drawing.Size(30, 30);
            this.btListRowRemove.TabIndex = 3;
            this.btListRowRemove.UseVisualStyleBackColor = false;
            this.btListRowRemove.Click += new System.EventHandler(this.btListRowRemove_Click);
            this.btStartMerge.BackColor = System.Drawing.SystemColors.Window;
            this.btStartMerge.BackgroundImage = PdfMerger.Properties.Resources.combine2;
            this.btStartMerge.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btStartMerge.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btStartMerge.FlatAppearance.BorderSize = 0;
            this.btStartMerge.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.btStartMerge.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.btStartMerge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btStartMerge.Font = new System.Drawing.Font("Microsoft Sans Serif", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)129);
            this.btStartMerge.ForeColor = System.Drawing.SystemColors.Window;
            this.btStartMerge.Image = PdfMerger.Properties.Resources.combine;
            this.btStartMerge.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btStartMerge.Location = new System.Drawing.Point(340, 5);
            this.btStartMerge.Margin = new System.Windows.Forms.Padding(0);
            this.btStartMerge.Name = "btStartMerge";
            this.btStartMerge.Size = new System.Drawing.Size(130, 50);
            this.btStartMerge.TabIndex = 4;
            this.btStartMerge.Text = " Merge";
            this.btStartMerge.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btStartMerge.UseVisualStyleBackColor = false;
            this.btStartMerge.Click += new System.EventHandler(this.btStartMerge_Click);
            this.openFileDialog1.FileName = "openFileDialog1";
            this.rtbMessage.Location = new System.Drawing.Point(12, 402);
            this.rtbMessage.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rtbMessage.Name = "rtbMessage";
            this.rtbMessage.Size = new System.Drawing.Size(454, 102);
            this.rtbMessage.TabIndex = 5;
            this.rtbMessage.Text = "";
            this.Toppicture.BackColor = System.Drawing.SystemColors.HighlightText;
            this.Toppicture.Image = PdfMerger.Properties.Resources.Top__1_;
            this.Toppicture.Location = new System.Drawing.Point(0, 0);
            this.Toppicture.Name = "Toppicture";
            this.Toppicture.Size = new System.Drawing.Size(480, 50);
            this.Toppicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.Toppicture.TabIndex = 6;
            this.Toppicture.TabStop = false;
            this.button1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Calibri", 7.8f, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.button1.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.button1.Image = PdfMerger.Properties.Resources.AddButton;
            this.button1.Location = new System.Drawing.Point(321, 26);
            this.button1.Margin = new System.Windows.Forms.Padding(0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(156, 23);
            this.button1.TabIndex = 7;
            this.button1.Text = "www.docjoin.example";
            this.button1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Controls.Add(this.btAddPdfs);
            this.panel1.Controls.Add(this.btListRowUp);
            this.panel1.Controls.Add(this.btListRowDown);
            this.panel1.Controls.Add(this.btStartMerge);
            this.panel1.Controls.Add(this.btListRowRemove);
            this.panel1.ForeColor = System.Drawing.SystemColors.Window;
            this.panel1.Location = new System.Drawing.Point(0, 315);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(480, 60);
            this.panel1.TabIndex = 7;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Menu;
            this.ClientSize = new System.Drawing.Size(482, 376);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.Toppicture);
            this.Controls.Add(this.rtbMessage);
            this.Controls.Add(this.dgvMergeList);
            this.Controls.Add(this.lbAddInfo);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Calibri", 7.8f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Form1";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "PDF Merger";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((ISupportInitialize)this.dgvMergeList).EndInit();
            ((ISupportInitialize)this.Toppicture).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
