/*
 * Exercises the responder and the tagger through xUnit tests. Responder tests build a fresh
 * responder with MakeResponder and route each reply through Answer, so state left on the same
 * responder by one reply is still there for the next. The settings test saves to a temporary file,
 * reloads it, then overwrites the file with junk and expects defaults. Tagger tests cover
 * tokenising, tag and concept lines, and the duplicate check on outgoing messages.
 */
using System;
using System.IO;
using axAgent.Responder;
using axAgent.Tagger;
using Xunit;

namespace axAgent.Tests
{
	public class ResponderTests
	{
		/// <summary>
		/// A responder on no settings file, with one knowledge base (id 1) and one account
		/// answering from it.
		/// </summary>
		internal static axResponder MakeResponder(out axMailSettingsItem account)
		{
			// A new Guid name gives each call its own temporary path.
			axResponder responder = new axResponder(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin"));
			axKBItem kb = new axKBItem(1, "Support");
			kb.Add(responder.CreateAnswer("How do I reset my password?", "Use the reset link on the login page.", 1));
			kb.Add(responder.CreateAnswer("I want to cancel my account.", "Write to billing.", 2));
			responder.KBList.Add(kb);
			account = new axMailSettingsItem();
			account.KBItemId = 1;
			// The assert in the first test shows how this template fills: statement, score,
			// matched question and answer, joined by bars.
			account.OutputMsg = "%S|%C|%Q|%A";
			return responder;
		}

		/// <summary>
		/// The three calls must run in this order: parse the text, score it against the account's
		/// knowledge base and passing score, then format. The result is null when nothing passes
		/// and the account has no default.
		/// </summary>
		private static string Answer(axResponder responder, axMailSettingsItem account, string strText, axOutputFormatter formatter)
		{
			responder.PreProcess(strText);
			responder.FormResponse(account.KBItemId, account.PassingScore);
			return responder.GetResponse(account, formatter);
		}

		[Fact]
		public void RepliesWithTheMatchingAnswerOrTheDefault()
		{
			axMailSettingsItem account;
			axResponder responder = MakeResponder(out account);

			// "Hello there." matches nothing, so only the password question appears, with a score
			// of 75.
			Assert.Equal("How can I reset my password?|75|How do I reset my password?|Use the reset link on the login page.",
				Answer(responder, account, "Hello there.\r\nHow can I reset my password?", new axTextOutputFormatter()));
			Assert.Contains("Statement: How can I reset my password?\r\n",
				Answer(responder, account, "How can I reset my password?", new axDebugOutputFormatter()));

			// Each matching statement adds its own answer to a single reply.
			string strTwo = Answer(responder, account, "How can I reset my password?\r\nI want to cancel my account today.", new axTextOutputFormatter());
			Assert.Contains("|Use the reset link on the login page.", strTwo);
			Assert.Contains("|Write to billing.", strTwo);

			Assert.Null(Answer(responder, account, "The weather is nice.", new axTextOutputFormatter()));
			// The question form returns null even though the statement form on the next line
			// matches.
			Assert.Null(Answer(responder, account, "Can I cancel my account?", new axTextOutputFormatter()));
			Assert.Contains("Write to billing.", Answer(responder, account, "I want to cancel my account today.", new axTextOutputFormatter()));
			// Once Default is set, text that matches nothing gets DefaultMsg instead of null.
			account.Default = true;
			account.DefaultMsg = "We will answer soon.";
			Assert.Equal("We will answer soon.", Answer(responder, account, "The weather is nice.", new axTextOutputFormatter()));
		}

		[Fact]
		public void SecondReplyNamesTheFaqsOwnQuestion()
		{
			axMailSettingsItem account;
			axResponder responder = MakeResponder(out account);
			account.OutputMsg = "%Q";
			// This first reply primes the responder, and the second reply is checked against the
			// FAQ's stored wording rather than the user's text.
			Answer(responder, account, "How can I reset my password?", new axTextOutputFormatter());
			Assert.Equal("How do I reset my password?", Answer(responder, account, "How would I reset my password?", new axTextOutputFormatter()));
		}

		[Fact]
		public void SettingsComeBackFromTheFileAndDamageGivesDefaults()
		{
			axMailSettingsItem account;
			axResponder responder = MakeResponder(out account);
			account.Name = "Sales";
			responder.MailSettings.Add(account);
			responder.RespSettings.TimerInterval = 7;
			string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
			responder.SaveSettings(strFile);

			axResponder reloaded = new axResponder(strFile);
			Assert.Equal(7, reloaded.RespSettings.TimerInterval);
			System.Collections.IEnumerator itor = reloaded.MailSettings.GetEnumerator();
			Assert.True(itor.MoveNext());
			axMailSettingsItem item = (axMailSettingsItem) itor.Current;
			Assert.Equal("Sales", item.Name);
			Assert.Equal("Support", reloaded.KBList.FindKBItemById(1).Name);
			Assert.Contains("reset link", Answer(reloaded, item, "How can I reset my password?", new axTextOutputFormatter()));

			// Unreadable content falls back to defaults: a timer interval of 5 and no mail
			// accounts.
			File.WriteAllText(strFile, "damaged");
			axResponder damaged = new axResponder(strFile);
			Assert.Equal(5, damaged.RespSettings.TimerInterval);
			Assert.False(damaged.MailSettings.GetEnumerator().MoveNext());
		}
	}

	public class TaggerTests
	{
		[Fact]
		public void TokeniseKeepsNumbersAndSplitsSentenceEnds()
		{
			// A null separator array splits on whitespace. "3.5" stays one token, while the period
			// after "end" becomes a token of its own.
			Assert.Equal(new string[] { "3.5" }, axPreTokeniser.Tokenise("3.5").Split((char[]) null, StringSplitOptions.RemoveEmptyEntries));
			Assert.Equal(new string[] { "end", ".", "Next" }, axPreTokeniser.Tokenise("end. Next").Split((char[]) null, StringSplitOptions.RemoveEmptyEntries));
		}

		[Fact]
		public void TagsWordsAndMarksQuestions()
		{
			axTagger tagger = new axTagger("lexicon.txt", 1);
			axParsedStatement stmt = new axParsedStatement("Can the reset of my password wait");
			tagger.ProcessStatement(stmt);
			// The tag line has one letter per word, seven in all here.
			Assert.Equal("VANIPNV", stmt.TagLine);
			Assert.True(stmt.IsQuestion());
			Assert.Equal(3, stmt[3].Pos);

			axMessage msg = tagger.ProcessMessage("My password is old.\nIt was 3.5 days old!");
			// Each statement's tags end in ". ", and each concept line ends in CRLF. "My" and "It"
			// are left out of the concept lines, while "3.5" is kept.
			Assert.Equal("PNVJ. PVNNJ. ", msg.TagLine);
			Assert.Equal("password is old\r\nwas 3.5 days old\r\n", msg.ConceptLine);
			System.Collections.IEnumerator itor = msg.GetEnumerator();
			itor.MoveNext();
			Assert.False(((axParsedStatement) itor.Current).IsQuestion());
		}

		[Fact]
		public void IsAlreadyAddedKeepsTheHigherScore()
		{
			axOutMessage msg = new axOutMessage();
			// The first score for id 3 returns false, and so does a higher one. A lower score then
			// returns true.
			Assert.False(msg.IsAlreadyAdded(3, 70));
			Assert.False(msg.IsAlreadyAdded(3, 80));
			Assert.True(msg.IsAlreadyAdded(3, 60));
		}
	}
}
