using System;
using System.Linq;
using System.Windows.Forms;

// Answers a modal form the way a person would: a timer, ticking inside the form's own message
// loop, finds the visible form of type T and runs ACT on it (set fields, press a button).
public static class UI
{
    public static void ANSWER<T>(Action<T> ACT) where T : Form
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form == null) return;
            timer.Stop();
            timer.Dispose();
            ACT(form);
        };
        timer.Start();
    }
}

public static class BOX
{
    // Answers the next MessageBox (under Mono an internal Form subclass, MessageBoxForm) with R:
    // presses its button for R. SEEN gets the box's text.
    public static void ANSWER(DialogResult R, Action<string> SEEN = null)
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
            if (form == null) return;
            timer.Stop();
            timer.Dispose();
            SEEN?.Invoke(form.Text);
            var b = form.Controls.OfType<Button>().FirstOrDefault(x => x.DialogResult == R);
            if (b != null) b.PerformClick(); else form.DialogResult = R;
        };
        timer.Start();
    }
}
