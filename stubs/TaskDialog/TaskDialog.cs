// Stand-in for the Windows task dialog (comctl32's TaskDialogIndirect) and the
// types that wrap it, for running under Mono: the dialog is a plain modal
// Windows Forms form showing the same texts, icons and buttons.

using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace StartupUnblocker
{
    public enum TaskDialogIcon
    {
        Information,
        Stop,
        SecurityWarning,
        SecurityError
    }

    // flags as on Windows: none is 0
    public enum TaskDialogCommonButtons
    {
        Ok = 1
    }

    public enum TaskDialogNotification
    {
        HyperlinkClicked
    }

    // The dialog while it shows, as the callback gets it
    public class ActiveTaskDialog
    {
    }

    public class TaskDialogNotificationArgs
    {
        public TaskDialogNotification Notification { get; set; }
    }

    public delegate bool TaskDialogCallback(ActiveTaskDialog taskDialog, TaskDialogNotificationArgs args, object callbackData);

    public class TaskDialogButton
    {
        internal int ButtonId;
        internal string ButtonText;

        public TaskDialogButton(int id, string text)
        {
            ButtonId = id;
            ButtonText = text;
        }
    }

    public class TaskDialog
    {
        // the ids the Windows task dialog answers for OK and for closing it
        private const int IDOK = 1;
        private const int IDCANCEL = 2;

        public string WindowTitle { get; set; }
        public string MainInstruction { get; set; }
        public string Content { get; set; }
        public TaskDialogIcon MainIcon { get; set; }
        public TaskDialogButton[] Buttons { get; set; }
        // buttons are always shown as command links here
        public bool UseCommandLinks { get; set; }
        public TaskDialogCommonButtons CommonButtons { get; set; }
        public string ExpandedInformation { get; set; }
        // the footer's link is always shown here
        public bool EnableHyperlinks { get; set; }
        public string Footer { get; set; }
        public TaskDialogIcon FooterIcon { get; set; }
        public TaskDialogCallback Callback { get; set; }
        public object CallbackData { get; set; }
        // in dialog units, about a quarter of a character's width each
        public int Width { get; set; }

        public int Show(IWin32Window owner)
        {
            int result = IDCANCEL;
            using (Form form = new Form())
            using (Font instructionFont = new Font(form.Font.FontFamily, 12))
            {
                form.Text = WindowTitle;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MaximizeBox = false;
                form.MinimizeBox = false;
                form.ShowInTaskbar = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;

                // Width 0 lets Windows choose the dialog's width, but this stub uses 230 units
                // instead: 230 * 7 / 4 - 70 = 332 pixels of text width.
                int textWidth = (Width > 0 ? Width : 230) * 7 / 4 - 70;

                TableLayoutPanel table = new TableLayoutPanel();
                table.AutoSize = true;
                table.ColumnCount = 2;
                table.Padding = new Padding(10);

                Label instruction = NewLabel(MainInstruction, textWidth);
                instruction.Font = instructionFont;
                AddRow(table, NewIcon(MainIcon, 32), instruction);
                if (Content != null)
                    AddRow(table, null, NewLabel(Content, textWidth));

                // Windows keeps this text hidden behind an expand button until the user opens it,
                // while this stub always shows it under the content.
                if (ExpandedInformation != null)
                {
                    Label expanded = NewLabel(ExpandedInformation, textWidth);
                    expanded.Margin = new Padding(3, 12, 3, 3);
                    AddRow(table, null, expanded);
                }

                if (Buttons != null)
                {
                    foreach (TaskDialogButton button in Buttons)
                    {
                        string[] lines = button.ButtonText.Split(new char[] { '\n' }, 2);
                        int id = button.ButtonId;

                        Button link = new Button();
                        link.Text = lines[0];
                        link.TextAlign = ContentAlignment.MiddleLeft;
                        link.AutoSize = true;
                        link.MinimumSize = new Size(textWidth, 0);
                        link.Margin = new Padding(3, 8, 3, 0);
                        link.Click += delegate { result = id; form.Close(); };
                        AddRow(table, null, link);
                        if (lines.Length > 1)
                        {
                            Label note = NewLabel(lines[1], textWidth - 20);
                            note.Margin = new Padding(23, 3, 3, 3);
                            AddRow(table, null, note);
                        }
                    }
                }

                if (CommonButtons == TaskDialogCommonButtons.Ok)
                {
                    Button ok = new Button();
                    ok.Text = "OK";
                    ok.Anchor = AnchorStyles.Right;
                    ok.Margin = new Padding(3, 12, 3, 3);
                    ok.Click += delegate { result = IDOK; form.Close(); };
                    AddRow(table, null, ok);
                }

                if (Footer != null)
                {
                    // the footer's <a href="...">text</a> shows its text as a link
                    Match anchor = Regex.Match(Footer, "<a href=\"[^\"]*\">(.*?)</a>");
                    LinkLabel footer = new LinkLabel();
                    footer.Text = Footer.Substring(0, anchor.Index) + anchor.Groups[1].Value + Footer.Substring(anchor.Index + anchor.Length);
                    footer.LinkArea = new LinkArea(anchor.Index, anchor.Groups[1].Length);
                    footer.AutoSize = true;
                    footer.MaximumSize = new Size(textWidth, 0);
                    footer.Margin = new Padding(3, 12, 3, 3);
                    // Only footer link clicks reach Callback in this stub, and its return value is
                    // ignored. The Windows dialog also notifies on creation, button clicks and
                    // other events.
                    footer.LinkClicked += delegate
                    {
                        if (Callback != null)
                        {
                            TaskDialogNotificationArgs args = new TaskDialogNotificationArgs();
                            args.Notification = TaskDialogNotification.HyperlinkClicked;
                            Callback(new ActiveTaskDialog(), args, CallbackData);
                        }
                    };
                    PictureBox icon = NewIcon(FooterIcon, 16);
                    icon.Anchor = AnchorStyles.Right;
                    icon.Margin = new Padding(3, 12, 3, 3);
                    AddRow(table, icon, footer);
                }

                form.Controls.Add(table);
                form.ShowDialog(owner);
            }
            return result;
        }

        private static void AddRow(TableLayoutPanel table, Control left, Control right)
        {
            table.RowCount++;
            if (left != null)
                table.Controls.Add(left, 0, table.RowCount - 1);
            table.Controls.Add(right, 1, table.RowCount - 1);
        }

        private static Label NewLabel(string text, int width)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            label.MaximumSize = new Size(width, 0);
            return label;
        }

        private static PictureBox NewIcon(TaskDialogIcon icon, int size)
        {
            Icon image;
            switch (icon)
            {
                case TaskDialogIcon.SecurityError:
                    image = SystemIcons.Shield;
                    break;
                case TaskDialogIcon.SecurityWarning:
                    image = SystemIcons.Warning;
                    break;
                case TaskDialogIcon.Stop:
                    image = SystemIcons.Error;
                    break;
                default:
                    image = SystemIcons.Information;
                    break;
            }
            PictureBox box = new PictureBox();
            box.Image = image.ToBitmap();
            box.SizeMode = PictureBoxSizeMode.Zoom;
            box.Size = new Size(size, size);
            return box;
        }
    }
}
