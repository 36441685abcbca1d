/*
 * Xunit tests that show each dialog modally and drive it through its named controls from inside
 * its own message loop, then check what the dialog hands back against the objects it was given.
 * Parallel runs are off for the whole assembly, so no two tests run at once. These tests and
 * MailServerTests use process-wide state such as Application.OpenForms, Application.Idle and the
 * current directory.
 */
using System;
using System.Windows.Forms;
using axAgent.Responder;
using iragent;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace axAgent.Tests
{
	/// <summary>
	/// Each dialog shown modally and driven through its controls, as a user would.
	/// </summary>
	public class FormTests
	{
		/// <summary>
		/// Searches all nested controls by Name and takes the first match; a wrong name throws an
		/// index error.
		/// </summary>
		private static T Find<T>(Form fm, string strName) where T : Control
		{
			return (T) fm.Controls.Find(strName, true)[0];
		}

		/// <summary>
		/// The action runs from the Shown event inside ShowDialog, so it must close the dialog with
		/// OK or Cancel, or ShowDialog never returns.
		/// </summary>
		private static DialogResult Drive(Form fm, Action<Form> actUser)
		{
			fm.Shown += delegate { actUser(fm); };
			return fm.ShowDialog();
		}

		[Fact]
		public void KnowledgeBaseDialogAddsAFaqTheResponderAnswersFrom()
		{
			axMailSettingsItem account;
			axResponder responder = ResponderTests.MakeResponder(out account);
			// With no other bases, the new one gets id 0 + 1 = 1, which is the id FormResponse is
			// asked for below.
			responder.KBList.Clear();
			frmKBList fm = new frmKBList();
			fm.InitForm(ref responder, responder.KBList);
			Assert.Equal(DialogResult.OK, Drive(fm, delegate(Form f)
			{
				Find<TextBox>(f, "txtKBName").Text = "Support";
				Find<Button>(f, "btnAddKB").PerformClick();
				Find<TextBox>(f, "txtStatement").Text = "Where is my parcel?";
				Find<TextBox>(f, "txtAnswer").Text = "It left our store today.";
				Find<ComboBox>(f, "cmbType").SelectedIndex = 1;
				Find<Button>(f, "btnAddFAQ").PerformClick();
				Find<Button>(f, "btnOK").PerformClick();
			}));
			// OK leaves the responder's list untouched, because the dialog edited its own items.
			Assert.Empty(responder.KBList);

			// Copying the dialog's result back is what lets the responder answer from the new FAQ.
			responder.KBList.AddRange(fm.KBList);
			responder.PreProcess("Where is my parcel?");
			responder.FormResponse(1, 50);
			Assert.Contains("It left our store today.", responder.GetResponse(account, new axTextOutputFormatter()));
		}

		[Fact]
		public void EmailAccountsDialogAddsAnAccountWithItsKnowledgeBase()
		{
			axMailSettingsItem account;
			axResponder responder = ResponderTests.MakeResponder(out account);
			EventHandler itemUser = null;
			// Clicking Add opens frmEmailItem modally and blocks, so this Idle handler fills in
			// that dialog once it is visible. It unhooks itself first so it acts only once.
			itemUser = delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f is frmEmailItem && f.Visible)
					{
						Application.Idle -= itemUser;
						Find<TextBox>(f, "txtName").Text = "Sales";
						Find<ComboBox>(f, "cmbKB").SelectedIndex = 0;
						Find<Button>(f, "btnOK").PerformClick();
						return;
					}
				}
			};
			frmEmailList fm = new frmEmailList();
			fm.InitForm(responder.RespSettings, responder.MailSettings, responder.KBList);
			Assert.Equal(DialogResult.OK, Drive(fm, delegate(Form f)
			{
				// Hooked before the click, because PerformClick returns only after the item dialog
				// has closed.
				Application.Idle += itemUser;
				Find<Button>(f, "btnAdd").PerformClick();
				Find<Button>(f, "btnOK").PerformClick();
			}));

			// The responder's mail settings stay empty; the new account exists only in
			// fm.MailSettings.
			Assert.False(responder.MailSettings.GetEnumerator().MoveNext());
			axMailSettingsItem item = fm.MailSettings[0];
			Assert.Equal("Sales", item.Name);
			// Choosing the first knowledge base in cmbKB is expected to store that base's id, 1.
			Assert.Equal(1, item.KBItemId);
		}

		[Fact]
		public void OptionsDialogHandsBackTheIntervalOnOkOnly()
		{
			axRespSettings settings = new axRespSettings();
			frmOptions fm = new frmOptions();
			fm.InitForm(settings);
			Assert.Equal(DialogResult.OK, Drive(fm, delegate(Form f)
			{
				Find<NumericUpDown>(f, "numInterval").Value = 9;
				Find<Button>(f, "btnOK").PerformClick();
			}));
			Assert.Equal(9, fm.RespSettings.TimerInterval);
			// The dialog has no control for LicenseType, so it keeps its value.
			Assert.Equal(axResponderLicense.Free, fm.RespSettings.LicenseType);

			// A second dialog on the same object: the 9 from the first OK must survive this
			// Cancel.
			fm = new frmOptions();
			fm.InitForm(settings);
			Assert.Equal(DialogResult.Cancel, Drive(fm, delegate(Form f)
			{
				Find<NumericUpDown>(f, "numInterval").Value = 3;
				Find<Button>(f, "btnCancel").PerformClick();
			}));
			Assert.Equal(9, settings.TimerInterval);
		}
	}
}
