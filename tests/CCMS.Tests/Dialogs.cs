using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace CCMS.Tests
{
    /// <summary>
    /// Closes the modal message boxes the code shows while a test drives it, and records their texts.
    /// Each box is answered with the next queued answer, or with Yes (OK for an OK box) when none is
    /// queued. OnForm may act on any other open form (a modal dialog) and returns true when it did.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer m_timer = new Timer();
        public readonly List<string> Texts = new List<string>();
        public readonly Queue<DialogResult> Answers = new Queue<DialogResult>();
        public Func<Form, bool> OnForm;

        public Dialogs()
        {
            m_timer.Interval = 30;
            m_timer.Tick += Tick;
            m_timer.Start();
        }

        /// <summary>The text of the last message box, or null when none was shown</summary>
        public string Last
        {
            get { return Texts.Count == 0 ? null : Texts[Texts.Count - 1]; }
        }

        private void Tick(object sender, EventArgs e)
        {
            foreach (Form clsForm in new List<Form>(OpenForms()))
            {
                if (clsForm.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo fiText = clsForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Texts.Add((string)fiText.GetValue(clsForm));
                    clsForm.DialogResult = Answers.Count > 0 ? Answers.Dequeue() : DialogResult.Yes;
                    clsForm.Close();
                    return;
                }
                if (clsForm.Modal && OnForm != null && OnForm(clsForm))
                    return;
            }
        }

        private static IEnumerable<Form> OpenForms()
        {
            foreach (Form clsForm in Application.OpenForms)
                yield return clsForm;
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
