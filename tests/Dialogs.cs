using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace MobileWallet.Tests
{
    /// <summary>
    /// Answers the modal dialogs that a step of the program opens, one queued answer for each new
    /// dialog on top, from a timer that ticks inside the dialogs' own message loop. The text of
    /// each message box it answers is kept, in order.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        private readonly Queue<KeyValuePair<string, Action<Form>>> _answers = new Queue<KeyValuePair<string, Action<Form>>>();
        private readonly Timer _timer = new Timer();
        private Form _lastAnswered;
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Opened = new List<string>();

        public Dialogs()
        {
            _timer.Interval = 50;
            _timer.Tick += Tick;
            _timer.Start();
        }

        /// <summary>Answers the next message box with the given button.</summary>
        public Dialogs Message(DialogResult button)
        {
            return Form("MessageBoxForm", Press(button));
        }

        public static Action<Form> Press(DialogResult button)
        {
            return delegate(Form dialog) { dialog.DialogResult = button; };
        }

        /// <summary>Acts on the next dialog of the given form type, which should close it.</summary>
        public Dialogs Form(string formType, Action<Form> answer)
        {
            _answers.Enqueue(new KeyValuePair<string, Action<Form>>(formType, answer));
            return this;
        }

        public int Unanswered
        {
            get { return _answers.Count; }
        }

        private void Tick(object sender, EventArgs e)
        {
            Form top = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.Modal && form.Visible)
                    top = form;
            }
            if (top == null || top == _lastAnswered || _answers.Count == 0
                || _answers.Peek().Key != top.GetType().Name)
                return;

            _lastAnswered = top;
            Opened.Add(top.GetType().Name);
            if (top.GetType().Name == "MessageBoxForm")
                Messages.Add((string)top.GetType().GetField("msgbox_text",
                    BindingFlags.Instance | BindingFlags.NonPublic).GetValue(top));
            // Answered from the dialog's message loop rather than from inside this tick, since the
            // answer may open another dialog that needs the timer again. An answer that fails is
            // kept among the messages and cancels its dialog, so the test fails instead of waiting.
            Action<Form> answer = _answers.Dequeue().Value;
            top.BeginInvoke((MethodInvoker)delegate
            {
                try { answer(top); }
                catch (Exception failure) { Messages.Add(failure.Message); top.DialogResult = DialogResult.Cancel; }
            });
        }

        /// <summary>Types into a named text box or checks a named check box of a dialog.</summary>
        public static void Enter(Form dialog, string control, object value)
        {
            Control found = dialog.Controls.Find(control, true)[0];
            if (found is CheckBox)
                ((CheckBox)found).Checked = (bool)value;
            else if (found is DateTimePicker)
                ((DateTimePicker)found).Value = (DateTime)value;
            else
                found.Text = (string)value;
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
