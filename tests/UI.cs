using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

// Answers a modal form the way a person would: a timer, ticking inside the form's own message
// loop, finds the visible form of type T (and, if given, one that WHICH accepts) and runs ACT on
// it (set fields, press a button).
public static class UI
{
    public static void ANSWER<T>(Action<T> ACT, Func<T, bool> WHICH = null) where T : Form
    {
        var timer = new Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (WHICH == null || WHICH(f)));
            if (form == null) return;
            timer.Stop();
            timer.Dispose();
            ACT(form);
        };
        timer.Start();
    }

    /// <summary>
    /// Answers the next SaveFileDialog or OpenFileDialog with PATH. Mono shows a file dialog as a
    /// form of its own (CommonDialog+DialogForm): PATH is typed into its file-name box and its
    /// Save/Open button (the form's AcceptButton) is pressed. Give a full path to a real folder.
    /// </summary>
    public static void ANSWER_FILE(string PATH) => ANSWER<Form>(f =>
    {
        f.Controls.OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = PATH;
        ((Button)f.AcceptButton).PerformClick();
    }, f => f.GetType().Name == "DialogForm");

    /// <summary>
    /// Answers the next MessageBox (under Mono an internal Form, MessageBoxForm) with the button for
    /// R (default: its default button, OK or Yes). SEEN gets the box's text.
    /// </summary>
    public static void ANSWER_BOX(DialogResult R = DialogResult.None, Action<string> SEEN = null) => ANSWER<Form>(f =>
    {
        SEEN?.Invoke(f.Text);
        var b = f.Controls.OfType<Button>().FirstOrDefault(x => x.DialogResult == R);
        if (b == null && R != DialogResult.None) f.DialogResult = R;
        else (b ?? (Button)f.AcceptButton).PerformClick();
    }, f => f.GetType().Name == "MessageBoxForm");

    /// <summary>A form's control by its Name (the dialogs keep their controls private).</summary>
    public static T C<T>(Control FORM, string NAME) where T : Control => (T)FORM.Controls.Find(NAME, true).Single();

    /// <summary>A click on a control with no PerformClick (a PictureBox), or a key the form processes.</summary>
    public static void CLICK(Control C) =>
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(C, new object[] { EventArgs.Empty });

    public static void KEY(Form F, Keys K) =>
        F.GetType().GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(F, new object[] { K });
}
