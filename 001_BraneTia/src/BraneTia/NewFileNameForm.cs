/*
 * A fixed-size WinForms dialog that asks for a file name in one text box. Pressing OK or Enter
 * closes it with DialogResult.OK when it is shown modally, and the caller then reads FileName.
 */
using System;
using System.Windows.Forms;

namespace BraneTia
{
    /// <summary>
    /// 원격 파일의 새 이름을 묻는 대화상자
    /// </summary>
    public class NewFileNameForm : Form
    {
        private TextBox textFileName;
        private Button btnOk;

        public NewFileNameForm()
        {
            this.textFileName = new TextBox();
            this.btnOk = new Button();
            this.textFileName.Location = new System.Drawing.Point(12, 12);
            this.textFileName.Name = "textFileName";
            this.textFileName.Size = new System.Drawing.Size(200, 21);
            this.btnOk.Location = new System.Drawing.Point(218, 11);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 23);
            this.btnOk.Text = "OK";
            // With a DialogResult set, a click closes a modal form with OK without needing a click
            // handler.
            this.btnOk.DialogResult = DialogResult.OK;
            // Enter pressed in the text box clicks OK.
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(290, 46);
            this.Controls.Add(this.textFileName);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "NewFileNameForm";
            this.Text = "File Name";
        }

        public string FileName
        {
            // Spaces around the name are cut off, so an entry of only blanks gives an empty
            // string.
            get { return textFileName.Text.Trim(); }
        }
    }
}
