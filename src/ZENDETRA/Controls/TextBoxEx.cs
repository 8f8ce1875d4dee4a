using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ZENDETRA.Controls
{
    /// <summary>
    /// TextBox with an input filter: InputType decides which key presses are taken. A printable
    /// key is refused when the text it would produce cannot be (the start of) a value of that type;
    /// control keys (Backspace, Ctrl+C/V ...) always pass.
    /// </summary>
    public class TextBoxEx : TextBox
    {
        private TextInputType _inputType = TextInputType.NotControl;

        /// <summary>
        /// 输入类型
        /// </summary>
        [DefaultValue(TextInputType.NotControl)]
        public TextInputType InputType
        {
            get { return _inputType; }
            set { _inputType = value; }
        }

        /// <summary>
        /// InputType 为 Regex 时，输入后的整段文字必须匹配的正则表达式
        /// </summary>
        [DefaultValue("")]
        public string RegexPattern { get; set; } = "";

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && !Accepts(ProspectiveText(e.KeyChar)))
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// The text as it would be after the key: the selection replaced by the character.
        /// </summary>
        private string ProspectiveText(char c)
        {
            string text = Text ?? "";
            int start = System.Math.Min(SelectionStart, text.Length);
            int length = System.Math.Min(SelectionLength, text.Length - start);
            return text.Substring(0, start) + c + text.Substring(start + length);
        }

        private bool Accepts(string text)
        {
            switch (_inputType)
            {
                case TextInputType.Number:
                    return Regex.IsMatch(text, @"^-?\d*\.?\d*$");
                case TextInputType.UnsignNumber:
                    return Regex.IsMatch(text, @"^\d*\.?\d*$");
                case TextInputType.PositiveNumber:
                    // zero itself is still allowed while typing ("0" -> "0.5")
                    return Regex.IsMatch(text, @"^\d*\.?\d*$");
                case TextInputType.Integer:
                    return Regex.IsMatch(text, @"^-?\d*$");
                case TextInputType.PositiveInteger:
                    return Regex.IsMatch(text, @"^\d*$");
                case TextInputType.Regex:
                    return string.IsNullOrEmpty(RegexPattern) || Regex.IsMatch(text, RegexPattern);
                default:
                    return true;
            }
        }
    }
}
