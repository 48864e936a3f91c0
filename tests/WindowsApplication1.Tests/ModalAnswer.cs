using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace WindowsApplication1.Tests
{
    /// <summary>
    /// Answers the modal windows (message boxes, dialogs) that the code under test opens, so that
    /// a test never hangs on one. A WinForms timer, which also ticks inside a modal loop, hands
    /// each open modal window and its text to the answer: the result it returns closes the window,
    /// DialogResult.None leaves it open and asks again on a later tick (for a dialog the test
    /// works in). Seen keeps the texts of the closed windows in order. Past the time-out every
    /// modal window is cancelled.
    /// </summary>
    public sealed class ModalAnswer : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        private readonly Func<Form, string, DialogResult> answer;
        private readonly DateTime deadline;
        private readonly List<Form> inHand = new List<Form>();
        private readonly Timer timer = new Timer();

        public ModalAnswer(Func<Form, string, DialogResult> answer, int timeoutSeconds = 120)
        {
            this.answer = answer;
            deadline = DateTime.Now.AddSeconds(timeoutSeconds);
            timer.Interval = 50;
            timer.Tick += Tick;
            timer.Start();
        }

        /// <summary>
        /// Closes every modal window with the same result.
        /// </summary>
        public ModalAnswer(DialogResult result) : this((form, text) => result)
        {
        }

        /// <summary>
        /// A message box's text (Mono keeps it in msgbox_text); another window's caption.
        /// </summary>
        public static string TextOf(Form form)
        {
            FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return field == null ? form.Text : (string)field.GetValue(form);
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form.Modal && form.Visible && !inHand.Contains(form))
                {
                    // Answered outside the tick: a window the answer opens needs further ticks.
                    inHand.Add(form);
                    form.BeginInvoke((Action)(() => Answer(form)));
                }
            }
        }

        private void Answer(Form form)
        {
            try
            {
                string text = TextOf(form);
                DialogResult result = DateTime.Now > deadline ? DialogResult.Cancel : answer(form, text);
                if (result != DialogResult.None)
                {
                    Seen.Add(text);
                    form.DialogResult = result;
                }
            }
            finally
            {
                inHand.Remove(form);
            }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
