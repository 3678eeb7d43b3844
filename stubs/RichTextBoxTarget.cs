// Stand-in for NLog.Targets.RichTextBoxTarget, which NLog 4 moved to NLog.Windows.Forms (not served by NuGet).
// Only the members Log.LogToWindow sets: each rendered event goes into the RichTextBox named ControlName
// on the open form named FormName, on that form's UI thread, coloured by level with the default row colouring.
using System.Drawing;
using System.Windows.Forms;

namespace NLog.Targets
{
    public sealed class RichTextBoxTarget : TargetWithLayout
    {
        public string ControlName { get; set; }

        public string FormName { get; set; }

        public bool UseDefaultRowColoringRules { get; set; }

        protected override void Write(LogEventInfo logEvent)
        {
            Form form = Application.OpenForms[FormName];
            Control[] found = form == null ? new Control[0] : form.Controls.Find(ControlName, true);
            if (found.Length == 0 || !(found[0] is RichTextBox))
            {
                return;
            }
            RichTextBox box = (RichTextBox)found[0];
            string text = RenderLogEvent(Layout, logEvent) + "\n";
            Color color = UseDefaultRowColoringRules ? RowColor(logEvent.Level) : box.ForeColor;
            form.BeginInvoke((MethodInvoker)delegate
            {
                box.SelectionStart = box.TextLength;
                box.SelectionColor = color;
                box.AppendText(text);
            });
        }

        private static Color RowColor(LogLevel level)
        {
            if (level >= LogLevel.Error)
            {
                return Color.Red;
            }
            if (level == LogLevel.Warn)
            {
                return Color.Orange;
            }
            return level == LogLevel.Info ? Color.Black : Color.Gray;
        }
    }
}
