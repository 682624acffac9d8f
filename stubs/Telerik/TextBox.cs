// Stand-in for Telerik UI for WinForms: a small working replacement built on WinForms; only the members this product calls.
// Text boxes (TextBox-based, with a cancelable TextChanging), the token box with suggestions, and the text editor elements.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls.Data;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Text boxes here are built directly on the WinForms TextBox. RadTextBox checks each change in
    /// OnTextChanged and raises TextChanging while Text still reports the last accepted text. If a
    /// handler cancels, it restores that text and moves the caret back by the length the change
    /// added. RadAutoCompleteBox re-splits its text on every change into delimiter-ended tokens and
    /// asks TokenValidating about tokens new since the last split, but only while it has focus. It
    /// then rewrites the text without rejected tokens and resets Items only when the token list
    /// differs. While focused, it filters its AutoCompleteItems by the partial token after the last
    /// delimiter and hands the matches to a suggestion popup, whose choice replaces that partial
    /// token and ends it with the delimiter. RadTextBoxControl builds its root element and text box
    /// element together on first access to either.
    /// </summary>
    public class RadTextBoxItem : RadItem
    {
        public bool UseDefaultDisabledPaint { get; set; } = true;
    }

    public class RadTextBoxElement : FilledBorderedElement
    {
        private RadTextBoxItem textBoxItem;

        public RadTextBoxItem TextBoxItem => textBoxItem;

        protected override void CreateChildElements()
        {
            base.CreateChildElements();
            textBoxItem = new RadTextBoxItem();
            Children.Add(textBoxItem);
        }

        internal void Attach(Control host)
        {
            Host = host;
            textBoxItem.Host = host;
        }
    }

    /// <summary>
    /// A TextBox that raises TextChanging before a change is kept: cancelling it puts the previous
    /// text back and no TextChanged follows.
    /// </summary>
    public class RadTextBox : TextBox, ISupportInitialize
    {
        private RadTextBoxElement textBoxElement;
        private string themeClassName;
        private string acceptedText = "";
        private bool reverting;
        private bool changing;

        public RadTextBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>While TextChanging is raised, Text still gives the text before the change.</summary>
        public override string Text
        {
            get { return changing ? acceptedText : base.Text; }
            set { base.Text = value; }
        }

        public RadTextBoxElement TextBoxElement
        {
            get
            {
                if (textBoxElement == null)
                {
                    textBoxElement = new RadTextBoxElement();
                    textBoxElement.Attach(this);
                }
                return textBoxElement;
            }
        }

        public string NullText { get; set; }

        /// <summary>Scroll bars appear for text larger than the box.</summary>
        public bool AutoScroll
        {
            get { return ScrollBars != ScrollBars.None; }
            set { ScrollBars = value ? ScrollBars.Both : ScrollBars.None; }
        }

        public virtual string ThemeClassName
        {
            get { return themeClassName ?? GetType().FullName; }
            set { themeClassName = value; }
        }

        public event TextChangingEventHandler TextChanging;

        protected override void OnTextChanged(EventArgs e)
        {
            if (reverting)
            {
                return;
            }
            string newText = base.Text;
            if (newText != acceptedText)
            {
                TextChangingEventArgs args = new TextChangingEventArgs(newText);
                changing = true;
                TextChanging?.Invoke(this, args);
                changing = false;
                if (args.Cancel)
                {
                    int caret = Math.Max(0, SelectionStart - (newText.Length - acceptedText.Length));
                    reverting = true;
                    base.Text = acceptedText;
                    reverting = false;
                    SelectionStart = Math.Min(caret, acceptedText.Length);
                    return;
                }
                acceptedText = newText;
            }
            base.OnTextChanged(e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>A border colour set on the text box element is drawn inside the box, over each painting.</summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == 0x000F && textBoxElement != null && !textBoxElement.Border.ForeColor.IsEmpty)
            {
                using (Graphics g = CreateGraphics())
                {
                    textBoxElement.Border.Paint(g, ClientRectangle, Color.Empty);
                }
            }
        }
    }

    public class RadTextBoxControlElement : LightVisualElement
    {
    }

    /// <summary>A TextBox with a text box element and a root element.</summary>
    public class RadTextBoxControl : TextBox, ISupportInitialize
    {
        private RootRadElement rootElement;
        private RadTextBoxControlElement textBoxElement;

        public RootRadElement RootElement
        {
            get
            {
                if (rootElement == null)
                {
                    rootElement = new RootRadElement(this);
                    rootElement.Host = this;
                    textBoxElement = CreateTextBoxElement();
                    textBoxElement.Host = this;
                    rootElement.Children.Add(textBoxElement);
                }
                return rootElement;
            }
        }

        public RadTextBoxControlElement TextBoxElement
        {
            get
            {
                if (textBoxElement == null)
                {
                    RadElement root = RootElement;
                }
                return textBoxElement;
            }
        }

        public bool IsReadOnly
        {
            get { return ReadOnly; }
            set { ReadOnly = value; }
        }

        public string NullText { get; set; }

        internal virtual RadTextBoxControlElement CreateTextBoxElement()
        {
            return new RadTextBoxControlElement();
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class RadTokenizedTextItem
    {
        internal RadTokenizedTextItem(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    public class RadTokenizedTextItemCollection : Collection<RadTokenizedTextItem>
    {
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>Replaces the tokens and raises CollectionChanged once.</summary>
        internal void Reset(IEnumerable<string> tokens)
        {
            Items.Clear();
            foreach (string token in tokens)
            {
                Items.Add(new RadTokenizedTextItem(token));
            }
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(new List<RadTokenizedTextItem>(Items)));
        }
    }

    public class RadAutoCompleteBoxElement : RadTextBoxControlElement
    {
        private readonly RadTokenizedTextItemCollection items = new RadTokenizedTextItemCollection();
        private readonly RadListDataItemCollection autoCompleteItems = new RadListDataItemCollection();

        public RadTokenizedTextItemCollection Items => items;

        /// <summary>The suggestions offered while typing (a box made from this element offers them).</summary>
        public RadListDataItemCollection AutoCompleteItems => autoCompleteItems;
    }

    /// <summary>The element of one token; the values set in TextBlockFormatting are kept.</summary>
    public class TokenizedTextBlockElement : LightVisualElement
    {
        internal TokenizedTextBlockElement(RadTokenizedTextItem item)
        {
            Item = item;
            Text = item.Text;
        }

        public RadTokenizedTextItem Item { get; }

        public bool AllowRemove { get; set; } = true;

        public int ElementSpacing { get; set; }
    }

    public class TextBlockFormattingEventArgs : EventArgs
    {
        internal TextBlockFormattingEventArgs(LightVisualElement textBlock)
        {
            TextBlock = textBlock;
        }

        public LightVisualElement TextBlock { get; }
    }

    public delegate void TextBlockFormattingEventHandler(object sender, TextBlockFormattingEventArgs e);

    public class TokenValidatingEventArgs : EventArgs
    {
        internal TokenValidatingEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public bool IsValidToken { get; set; } = true;
    }

    public delegate void TokenValidatingEventHandler(object sender, TokenValidatingEventArgs e);

    /// <summary>
    /// A token box on a TextBox: the text is a list of tokens ended by the Delimiter. A token is
    /// validated (TokenValidating) when its delimiter is typed; rejected tokens are taken out again.
    /// While a token is typed, matching AutoCompleteItems are offered in a drop-down list.
    /// </summary>
    public class RadAutoCompleteBox : RadTextBoxControl
    {
        private readonly RadListDataItemCollection autoCompleteItems = new RadListDataItemCollection();
        private readonly RadListElement listElement = new RadListElement();
        private SuggestionPopup suggestions;
        private bool updating;

        public char Delimiter { get; set; } = ';';

        public RadListDataItemCollection AutoCompleteItems => autoCompleteItems;

        public RadListElement ListElement => listElement;

        public Size DropDownMinSize { get; set; }

        public int CaretIndex
        {
            get { return SelectionStart; }
            set { SelectionStart = Math.Max(0, Math.Min(Text.Length, value)); }
        }

        public new RadAutoCompleteBoxElement TextBoxElement => (RadAutoCompleteBoxElement)base.TextBoxElement;

        public RadTokenizedTextItemCollection Items => TextBoxElement.Items;

        public event TokenValidatingEventHandler TokenValidating;

        public event TextBlockFormattingEventHandler TextBlockFormatting;

        internal override RadTextBoxControlElement CreateTextBoxElement()
        {
            return new RadAutoCompleteBoxElement();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (updating)
            {
                return;
            }
            UpdateTokens(Focused);
            if (Focused)
            {
                ShowSuggestions();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (suggestions != null && suggestions.HandleKey(e))
            {
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>Splits the text into its finished tokens, validates new ones and updates Items.</summary>
        private void UpdateTokens(bool validate)
        {
            string text = Text ?? "";
            int end = text.LastIndexOf(Delimiter);
            List<string> tokens = new List<string>();
            List<string> rejected = new List<string>();
            if (end >= 0)
            {
                List<string> known = Items.Select(x => x.Text).ToList();
                foreach (string part in text.Substring(0, end).Split(Delimiter))
                {
                    string token = part.Trim();
                    if (token.Length == 0)
                    {
                        continue;
                    }
                    if (validate && !known.Remove(token))
                    {
                        TokenValidatingEventArgs args = new TokenValidatingEventArgs(token);
                        TokenValidating?.Invoke(this, args);
                        if (!args.IsValidToken)
                        {
                            rejected.Add(part);
                            continue;
                        }
                    }
                    tokens.Add(token);
                }
            }
            if (rejected.Count > 0)
            {
                string rest = text.Substring(end + 1);
                SetTextQuietly(string.Join("", tokens.Select(t => t + Delimiter)) + rest);
            }
            if (!tokens.SequenceEqual(Items.Select(x => x.Text)))
            {
                Items.Reset(tokens);
                FormatBlocks();
            }
        }

        private void FormatBlocks()
        {
            foreach (RadTokenizedTextItem item in Items)
            {
                // Tokens are not drawn as separate blocks here, so the block element built for
                // each item is dropped once the handlers return and nothing they set on it shows.
                // In Telerik each token is a drawn block element whose look the
                // TextBlockFormatting handler changes.
                TextBlockFormatting?.Invoke(this, new TextBlockFormattingEventArgs(new TokenizedTextBlockElement(item)));
            }
        }

        private void SetTextQuietly(string text)
        {
            updating = true;
            Text = text;
            SelectionStart = Text.Length;
            updating = false;
        }

        private string CurrentPartialToken()
        {
            string text = Text ?? "";
            return text.Substring(text.LastIndexOf(Delimiter) + 1).Trim();
        }

        private void ShowSuggestions()
        {
            string partial = CurrentPartialToken();
            List<RadListDataItem> matches = new List<RadListDataItem>();
            if (AutoCompleteMode != AutoCompleteMode.None && partial.Length > 0 && !ReadOnly)
            {
                matches = autoCompleteItems.Where(x => (x.Text ?? "").IndexOf(partial, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                if (listElement.SortStyle == SortStyle.Manual && listElement.ItemsSortComparer != null)
                {
                    matches.Sort(listElement.ItemsSortComparer);
                }
            }
            if (suggestions == null)
            {
                suggestions = new SuggestionPopup(this, AcceptSuggestion);
            }
            suggestions.Show(matches, DropDownMinSize);
        }

        private void AcceptSuggestion(RadListDataItem item)
        {
            string text = Text ?? "";
            string head = text.Substring(0, text.LastIndexOf(Delimiter) + 1);
            SetTextQuietly(head + item.Text + Delimiter);
            UpdateTokens(true);
        }
    }

    /// <summary>An editor whose element is made by CreateEditorElement.</summary>
    public class BaseInputEditor
    {
        private RadElement editorElement;

        public RadElement EditorElement => editorElement ?? (editorElement = CreateEditorElement());

        protected virtual RadElement CreateEditorElement()
        {
            return new RadElement();
        }
    }

    public class BaseTextBoxEditor : BaseInputEditor
    {
        protected override RadElement CreateEditorElement()
        {
            return new BaseTextBoxEditorElement();
        }
    }

    public class BaseTextBoxEditorElement : LightVisualElement
    {
        private RadTextBoxItem textBoxItem;

        public RadTextBoxItem TextBoxItem => textBoxItem;

        public bool ShowBorder { get; set; } = true;

        protected override void CreateChildElements()
        {
            textBoxItem = new RadTextBoxItem();
            Children.Add(textBoxItem);
        }
    }
}
