/*
 * Drives a Windows Forms form from the test's own thread. The constructor shows the form and
 * starts a 50 ms timer. Each action reaches a private control by its field name through
 * reflection, then pumps the message loop so the form's handlers run before the test checks
 * anything. While messages are pumped, the timer answers any other open form: message boxes are
 * recorded and closed, and the file-name form is filled in. WaitUntil keeps pumping for work that
 * finishes after the click returns. Dispose stops the timer and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace EduPen7.Tests
{
    /// <summary>
    /// Drives a shown Windows Forms form as a user would and answers the dialogs it opens.
    /// </summary>
    public sealed class FormDriver : IDisposable
    {
        public readonly Form Form;
        public readonly List<string> Messages = new List<string>();
        public string FileNameAnswer;
        public bool CancelFileName;
        /// <summary>
        /// A Windows Forms timer ticks on this thread's message loop, and that includes the loop a
        /// modal ShowDialog runs. So it can answer a dialog while the click that opened it is still
        /// on the stack.
        /// </summary>
        private readonly Timer dialogWatch = new Timer { Interval = 50 };

        public FormDriver(Form form)
        {
            Form = form;
            Form.Show();
            dialogWatch.Tick += (s, e) => AnswerDialogs();
            dialogWatch.Start();
            Pump();
        }

        public T Get<T>(string field)
        {
            // Reads a private instance field declared on the form's own type. An unknown name
            // gives a null FieldInfo and so a NullReferenceException; a wrong T gives an
            // InvalidCastException.
            return (T)Form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Form);
        }

        public void Type(string textBox, string text) { Get<TextBox>(textBox).Text = text; }

        public void Click(string button)
        {
            // If the handler opens a modal dialog, PerformClick returns only after the timer has
            // closed that dialog.
            Get<Button>(button).PerformClick();
            Pump();
        }

        public ListView List(string name) { return Get<ListView>(name); }

        public string[] Names(string listView)
        {
            return List(listView).Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        public void Select(string listView, string name)
        {
            ListView list = List(listView);
            list.SelectedItems.Clear();
            // Clearing first leaves exactly one row selected. First throws when no row has that
            // text.
            list.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
            Pump();
        }

        /// <summary>
        /// Double-clicks the named row the way the form hears it: its DoubleClick event.
        /// </summary>
        public void DoubleClick(string listView, string name)
        {
            Select(listView, name);
            // OnDoubleClick is protected, so it is invoked by reflection. This raises the list's
            // DoubleClick event without any mouse message.
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(List(listView), new object[] { EventArgs.Empty });
            Pump();
        }

        public void WaitUntil(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // After 20 seconds the test fails, and the exception text carries every recorded
                // message box.
                if (watch.Elapsed > TimeSpan.FromSeconds(20))
                    throw new TimeoutException("condition not met; messages: " + string.Join(" | ", Messages));
                Pump();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Pump()
        {
            // Several rounds give messages posted while earlier ones were being handled a chance
            // to run too.
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
        }

        /// <summary>
        /// Message boxes are recorded and closed; NewFileNameForm gets FileNameAnswer and OK, or is
        /// closed without OK when CancelFileName is set.
        /// </summary>
        private void AnswerDialogs()
        {
            // The open forms are copied first, because answering a dialog closes it and so changes
            // Application.OpenForms during the loop.
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (open == Form || !open.Visible)
                    continue;
                // Any form with a private msgbox_text field is taken for the program's message
                // box. Setting DialogResult ends its ShowDialog.
                FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(open));
                    open.DialogResult = DialogResult.OK;
                }
                else if (open is BraneTia.NewFileNameForm)
                {
                    // The name is written before OK so the form can read it. Closing a modal form
                    // without OK leaves its DialogResult as Cancel.
                    open.Controls["textFileName"].Text = FileNameAnswer;
                    if (CancelFileName)
                        open.Close();
                    else
                        ((Button)open.Controls["btnOk"]).PerformClick();
                }
            }
        }

        public void Dispose()
        {
            // The timer is stopped first so no tick answers anything while the form closes.
            dialogWatch.Dispose();
            Form.Close();
            Form.Dispose();
        }
    }
}
