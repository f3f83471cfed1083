/*
 * Dialog for entering mail addresses as tokens and submitting them: text ending in ';' becomes a
 * lowercased token. On submit, the tokens plus any trailing untokenized text are checked against
 * RegexLibrary.MailAddressRegex and delivered through Submitted before the window closes.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VelvoRo.Libraries.Constants_;

namespace VelvoRo.Executeables.VelvoRoMainWindow_.Views
{
    /// <summary>
    /// Interaction logic for EmailReceiverView.xaml
    /// </summary>
    public partial class EmailReceiverView
    {
        public event OnSubmittedEventHandler Submitted;

        public EmailReceiverView()
        {
            InitializeComponent();

            Tokenizer.TokenMatcher = text => text.EndsWith(";") ? text.Substring(0, text.Length - 1).Trim().ToLower() : null;
        }


        private void DownloadsStartClicked(object sender, RoutedEventArgs e)
        {
            var list =
                Tokenizer.Document.Blocks.OfType<Paragraph>()
                  .SelectMany(documentBlock => documentBlock.Inlines)
                  .OfType<InlineUIContainer>()
                  .Select(inline => inline.Child)
                  .OfType<ContentPresenter>()
                  .Select(inlineChild => inlineChild.Content.ToString())
                  .Where(text => RegexLibrary.MailAddressRegex.IsMatch(text))
                  .ToList();

            // The last block's trimmed text is tested as a whole, so a final address typed without
            // a closing ';' is not lost; duplicates are not removed, and an empty list is still
            // submitted.
            var lastBlock = new TextRange(Tokenizer.Document.Blocks.LastBlock.ContentStart,
                            Tokenizer.Document.Blocks.LastBlock.ContentEnd).Text.Trim();

            if (RegexLibrary.MailAddressRegex.IsMatch(lastBlock))
                list.Add(lastBlock);

            OnSubmitted(new OnSubmittedEventHandlerArgs(list));
            Close();
        }

        protected virtual void OnSubmitted(OnSubmittedEventHandlerArgs args)
        {
            if (Submitted != null) Submitted(this, args);
        }
    }
}
