// Replacement for the task-dialog wrapper library that the add-in's TaskDialogService calls,
// written from its callers: a modal WinForms dialog with title, icon, main instruction, content,
// expandable details, custom and common buttons and a default button. As the Windows task dialog
// does, a common button is named by its native id (IDOK 1, IDCANCEL 2, IDRETRY 4, IDYES 6, IDNO 7,
// IDCLOSE 8) both in DefaultButton and in what Show returns; a custom button by its own id.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace WindowsTaskDialog
{
    [Flags]
    public enum TaskDialogCommonButtons { None = 0, OK = 1, Yes = 2, No = 4, Cancel = 8, Retry = 16, Close = 32 }

    public enum TaskDialogIcon { None, Shield, Information, Error, Warning }

    public class TaskDialogButton
    {
        public TaskDialogButton(int id, string text)
        {
            Id = id;
            Text = text;
        }

        public int Id { get; }
        public string Text { get; }
    }

    public class TaskDialog
    {
        public string WindowTitle { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public string ExpandedInformation { get; set; }
        public bool ExpandedByDefault { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public TaskDialogButton[] Buttons { get; set; } = new TaskDialogButton[0];
        public bool UseCommandLinks { get; set; }
        public int DefaultButton { get; set; }
        public bool AllowDialogCancellation { get; set; }

        static readonly (TaskDialogCommonButtons Button, int Id)[] CommonButtonIds =
        {
            (TaskDialogCommonButtons.OK, 1), (TaskDialogCommonButtons.Yes, 6), (TaskDialogCommonButtons.No, 7),
            (TaskDialogCommonButtons.Retry, 4), (TaskDialogCommonButtons.Cancel, 2), (TaskDialogCommonButtons.Close, 8),
        };

        /// <summary>Shows the dialog modally and returns the pressed button's id.</summary>
        public int Show(IntPtr owner)
        {
            int? result = null;
            using (var form = new Form { Text = WindowTitle, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, StartPosition = owner == IntPtr.Zero ? FormStartPosition.CenterScreen : FormStartPosition.CenterParent, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, KeyPreview = true })
            {
                var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(10), Dock = DockStyle.Fill };
                var icon = IconOf(MainIcon);
                if (icon != null) layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize });
                layout.Controls.Add(new Label { Text = MainInstruction, AutoSize = true, MaximumSize = new Size(480, 0), Font = new Font(form.Font.FontFamily, 11f, FontStyle.Bold) });
                if (!string.IsNullOrEmpty(Content)) layout.Controls.Add(new Label { Text = Content, AutoSize = true, MaximumSize = new Size(480, 0) });
                if (!string.IsNullOrEmpty(ExpandedInformation))
                {
                    var details = new TextBox { Text = ExpandedInformation, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Size = new Size(480, 160), Visible = ExpandedByDefault };
                    var toggle = new Button { Text = ExpandedByDefault ? "Hide details" : "Show details", AutoSize = true };
                    toggle.Click += (s, e) => { details.Visible = !details.Visible; toggle.Text = details.Visible ? "Hide details" : "Show details"; };
                    layout.Controls.Add(toggle);
                    layout.Controls.Add(details);
                }
                // UseCommandLinks only stacks the buttons top to bottom here; they stay ordinary
                // push buttons, unlike the Windows task dialog, which draws command links.
                var buttonRow = new FlowLayoutPanel { FlowDirection = UseCommandLinks ? FlowDirection.TopDown : FlowDirection.LeftToRight, AutoSize = true };
                var choices = (Buttons ?? new TaskDialogButton[0]).Select(x => (x.Id, x.Text))
                    .Concat(CommonButtonIds.Where(x => CommonButtons.HasFlag(x.Button)).Select(x => (x.Id, x.Button.ToString())));
                foreach (var (id, text) in choices)
                {
                    var button = new Button { Text = text, AutoSize = true };
                    button.Click += (s, e) => { result = id; form.Close(); };
                    buttonRow.Controls.Add(button);
                    // A DefaultButton of 0, or one matching no button, leaves the form with no
                    // accept button in this stub, whereas the Windows task dialog then makes its
                    // first button the default.
                    if (id == DefaultButton) form.AcceptButton = button;
                }
                layout.Controls.Add(buttonRow);
                form.Controls.Add(layout);
                // Escape and the close box count as Cancel only where cancellation is allowed.
                form.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape && AllowDialogCancellation) form.Close(); };
                form.FormClosing += (s, e) =>
                {
                    // Without AllowDialogCancellation, a close attempt is refused until a button
                    // has set result. The Windows task dialog differs here: it also lets Escape
                    // and the close box cancel whenever a Cancel button is among the buttons,
                    // which this stub does not.
                    if (result == null && AllowDialogCancellation) result = 2; // IDCANCEL
                    e.Cancel = result == null;
                };
                if (owner == IntPtr.Zero) form.ShowDialog();
                else form.ShowDialog(new OwnerWindow(owner));
            }
            return result.Value;
        }

        static Icon IconOf(TaskDialogIcon icon)
        {
            switch (icon)
            {
                case TaskDialogIcon.Error: return SystemIcons.Error;
                case TaskDialogIcon.Warning: return SystemIcons.Warning;
                case TaskDialogIcon.Information: return SystemIcons.Information;
                case TaskDialogIcon.Shield: return SystemIcons.Shield;
                default: return null;
            }
        }

        class OwnerWindow : IWin32Window
        {
            public OwnerWindow(IntPtr handle) => Handle = handle;
            public IntPtr Handle { get; }
        }
    }
}
