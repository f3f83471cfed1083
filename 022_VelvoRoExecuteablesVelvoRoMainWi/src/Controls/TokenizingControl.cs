/*
 * A RichTextBox that turns typed text into inline tokens. After each text change it takes the run
 * text before the caret and passes it, trimmed, to TokenMatcher. If the matcher returns an object
 * whose ToString is not blank, that text is replaced by a ContentPresenter drawn with
 * TokenTemplate. Space and Return are intercepted: they append ";" to the paragraph's last run,
 * move the caret to the end of the last inline and run the match at once. Without a TokenMatcher
 * nothing is tokenized.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Controls
{
    public class TokenizingControl : RichTextBox
    {
        public static readonly DependencyProperty TokenTemplateProperty = DependencyProperty.Register("TokenTemplate",
            typeof(DataTemplate),
            typeof(TokenizingControl));

        public DataTemplate TokenTemplate
        {
            private get => (DataTemplate)GetValue(TokenTemplateProperty);
            set => SetValue(TokenTemplateProperty, value);
        }

        /// <summary>
        /// Returning null, or an object with a blank ToString, leaves the text as typed; any other
        /// result becomes the token's Content.
        /// </summary>
        public Func<string, object> TokenMatcher { private get; set; }

        public TokenizingControl() 
        {
            TextChanged += OnTokenTextChanged;
        }

        private void OnTokenTextChanged(object sender, TextChangedEventArgs e)
        {
            // Backward from the caret gives the run's text from its start up to the caret, which
            // can be more than the last word.
            var word = CaretPosition.GetTextInRun(LogicalDirection.Backward);
            var token = TokenMatcher?.Invoke(word.Trim());

            if (token != null && !string.IsNullOrWhiteSpace(token.ToString()))
            {
                ReplaceTextWithToken(word, token);
            }
        }

        private void ReplaceTextWithToken(string inputText, object token)
        {
            // The handler is detached while inlines are inserted and removed so those edits don't
            // re-enter tokenization. It is reattached at the end.
            this.TextChanged -= OnTokenTextChanged;

            var paragraph = CaretPosition.Paragraph;
            // Takes the first run in the paragraph that ends with the text, which is not
            // necessarily the run at the caret.
            var run = paragraph?.Inlines.FirstOrDefault(inline => inline is Run r && r.Text.EndsWith(inputText)) as Run;

            if (run != null)
            {
                var container = CreateTokenContainer(inputText, token);
                paragraph.Inlines.InsertBefore(run, container);

                if (run.Text == inputText)
                {
                    paragraph.Inlines.Remove(run);
                }
                else
                {
                    // Only the text after the first occurrence is kept. For example, with run
                    // "abab" and input "ab", IndexOf gives 0 and index 2, so a new run "ab"
                    // follows the token.
                    var index = run.Text.IndexOf(inputText, StringComparison.Ordinal) + inputText.Length;
                    var text = run.Text.Substring(index);

                    var newRun = new Run(text);
                    paragraph.Inlines.InsertAfter(run, newRun);

                    paragraph.Inlines.Remove(run);
                }
            }

            this.TextChanged += OnTokenTextChanged;
        }

        private InlineUIContainer CreateTokenContainer(string inputText, object token)
        {
            // The template decides how the token looks; Content holds the matcher's result object.
            var tokenPresenter = new ContentPresenter
            {
                Content = token,
                ContentTemplate = TokenTemplate
            };

            var container = new InlineUIContainer(tokenPresenter)
            {
                BaselineAlignment = BaselineAlignment.TextBottom
            };

            return container;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                case Key.Return:
                    var paragraph = CaretPosition.Paragraph;
                    if (paragraph != null) 
                    {
                        if (paragraph.Inlines.LastOrDefault() is Run run)
                        {
                            // The ";" stays in the run text, so the trimmed text the matcher then
                            // receives ends with ";".
                            run.Text += ";";
                        }
                        if (CaretPosition.Paragraph?.Inlines.LastInline != null) CaretPosition = CaretPosition.Paragraph.Inlines.LastInline.ContentEnd;
                    }
                    // Handled keeps the space or newline out of the document. The handler is then
                    // called directly with null args, which it never reads.
                    e.Handled = true;
                    OnTokenTextChanged(this, null);
                    break;
            }
        }
    }
}
