/*
 * Tests for axMailMessage. One parses a POP3 retrieval with folded headers and a multipart body of
 * base64, quoted-printable and octet-stream parts. The other formats a reply for SMTP, adding
 * dot-stuffing and the closing dot.
 */
using System;
using axAgent.Mail;
using Xunit;

namespace axAgent.Tests
{
	public class MailMessageTests
	{
		/// <summary>
		/// The text starts with a CRLF and a "+OK" status line before the headers, as Parse
		/// receives it. Subject and the boundary parameter are folded onto a second line, and the
		/// last part's body line is dot-stuffed.
		/// </summary>
		private static readonly string m_strBatch = "\r\n+OK 400 octets\r\n" +
			"From: Ann Lee <ann@example.org>\r\n" +
			"To: help@example.com\r\n" +
			"Subject: Password\r\n\tproblem\r\n" +
			"Message-ID: <m1@example.org>\r\n" +
			"Content-Type: multipart/alternative;\r\n boundary=\"b1\"\r\n" +
			"\r\n" +
			"preamble\r\n" +
			"--b1\r\n" +
			"Content-Type: text/plain; charset=utf-8\r\n" +
			"Content-Transfer-Encoding: base64\r\n" +
			"\r\n" +
			Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("How do I reset it?")) + "\r\n" +
			"--b1\r\n" +
			"Content-Type: text/html\r\n" +
			"Content-Transfer-Encoding: quoted-printable\r\n" +
			"\r\n" +
			"<p>Reset =3D help</p>\r\n" +
			"--b1\r\n" +
			"Content-Type: application/octet-stream\r\n" +
			"\r\n" +
			"..data\r\n" +
			"--b1--";

		[Fact]
		public void ParseReadsHeaderAndGetTextPartsEachKindOfPart()
		{
			axMailMessage msg = new axMailMessage(400);
			msg.Parse(m_strBatch);
			// The display name keeps its trailing space and the address keeps its angle brackets;
			// a bare To address gains brackets and an empty ToName.
			Assert.Equal("Ann Lee ", msg.FromName);
			Assert.Equal("<ann@example.org>", msg.From);
			Assert.Equal("", msg.ToName);
			Assert.Equal("<help@example.com>", msg.To);
			// The folded header is joined with one space in place of the CRLF and tab.
			Assert.Equal("Password problem", msg.Subject);
			Assert.Equal("<m1@example.org>", msg.Id);
			Assert.True(msg.HasFromAddress);
			axAgent.Responder.axMailSettingsItem account = new axAgent.Responder.axMailSettingsItem();
			account.OutFrom = "help@example.com";
			// Filter is false when OutFrom is the message's To address and true when it matches
			// the sender, even in different case.
			Assert.False(account.Filter(msg));
			account.OutFrom = "Ann@Example.org";
			Assert.True(account.Filter(msg));

			// The three flags pick plain, HTML and other parts. Base64 is decoded, HTML tags
			// become spaces with =3D turned into "=", and a leading ".." is read back as ".".
			Assert.Equal("How do I reset it?\r\n", msg.GetTextParts(true, false, false));
			Assert.Equal(" Reset = help \r\n", msg.GetTextParts(false, true, false));
			Assert.Equal(".data\r\n", msg.GetTextParts(false, false, true));
		}

		[Fact]
		public void GetFormattedDotStuffsAndClosesData()
		{
			axMailMessage msg = new axMailMessage();
			// With no Content-Type, the body counts as plain text.
			msg.Parse("\r\n+OK\r\nSubject: Hi\r\n\r\nplain text\r\n..dot");
			Assert.Equal("plain text\r\n.dot", msg.GetTextParts(true, false, false).TrimEnd());
			msg.From = "<help@example.com>";
			msg.To = "<ann@example.org>";
			msg.ToName = "Ann Lee ";
			// The lone "\n" must come out as CRLF and the line starting with "." as "..". Subject
			// keeps the parsed "Hi", and the output ends with CRLF and a single ".".
			msg.Body = "line one\n.dot";
			string strOut = msg.GetFormatted();
			Assert.StartsWith("From: <help@example.com>\r\nTo: Ann Lee <ann@example.org>\r\nSubject: Hi\r\nDate: ", strOut);
			Assert.EndsWith("\r\n\r\nline one\r\n..dot\r\n.", strOut);
			Assert.False(new axMailMessage().HasFromAddress);
		}
	}
}
