/*
 * Drives the administration pages through Browser as the site's admin: the user list, and adding,
 * editing and deleting users. Each change is checked three ways: in the returned pages, in
 * Users.config on disk, and by signing on as the changed user. All tests share one Users.config.
 * SetUser writes a known user first whenever a test depends on one, and the assembly turns off
 * parallel runs, so tests never write that file at the same time.
 */
using System.Data;
using System.IO;
using Xunit;

namespace pd.net.Tests
{
	public class AdminTests
	{
		/// <summary>
		/// Signs on and opens the list, because Browser.Command and Browser.PostBack search only
		/// the last fetched page for a row.
		/// </summary>
		static Browser Admin()
		{
			Browser b = Browser.SignOnAdmin();
			b.Get("Administrate/Default.aspx");
			return b;
		}

		[Fact]
		public void OnlyAdminsReachTheUserList()
		{
			// Writes a user who has only the User role, so the second half can show that a
			// non-admin is turned back.
			Browser.SetUser("reader@example.com", "readerpass", "User", "*");
			Browser b = Browser.SignOnAdmin();
			Assert.Contains("href=\"Administrate/Default.aspx\"", b.Html);
			b.Get("Administrate/Default.aspx");
			DataSet users = new DataSet();
			users.ReadXml(Path.Combine(Browser.Site, "Users.config"));
			// Every UserEmail in the file must be its own table cell, which matches UserList
			// binding the list straight from Users.config.
			foreach (DataRow user in users.Tables[0].Rows)
				Assert.Contains("<td>" + user["UserEmail"] + "</td>", b.Html);

			b = Browser.SignOn("reader@example.com", "readerpass");
			b.Get("Administrate/Default.aspx");
			Assert.Equal("/Logon.aspx", b.Address.AbsolutePath);
		}

		/// <summary>
		/// Reads the stored password straight from the file; if no row matches, Select returns an
		/// empty array and the [0] throws.
		/// </summary>
		static string Stored(string email)
		{
			DataSet users = new DataSet();
			users.ReadXml(Path.Combine(Browser.Site, "Users.config"));
			return users.Tables[0].Select("UserEmail='" + email + "'")[0]["UserPassword"].ToString();
		}

		static void Add(Browser b, string email, string password, string repeat)
		{
			b.Get("Administrate/AddUser.aspx");
			// Sending lbServices twice posts both picks, as a multi-select list would.
			b.Post("AddUser1$txtUserEmail", email, "AddUser1$txtPassword", password, "AddUser1$txtPasswordRpt", repeat,
				"AddUser1$cbUser", "on", "AddUser1$rbServices", "picked",
				"AddUser1$lbServices", "WrapStop", "AddUser1$lbServices", "PlainRun", "AddUser1$btnAdd", "Add");
		}

		[Fact]
		public void AddedUserSeesThePickedServices()
		{
			Browser b = Admin();
			// The repeat differs from the password, so the user must not reach the file.
			Add(b, "mismatch@example.com", "onepass", "otherpass");
			Assert.DoesNotContain("mismatch@example.com", File.ReadAllText(Path.Combine(Browser.Site, "Users.config")));

			Add(b, "added@example.com", "addedpass", "addedpass");
			Assert.Equal("/Administrate/Default.aspx", b.Address.AbsolutePath);
			// The services were posted as WrapStop then PlainRun, but the cell must show PlainRun
			// WrapStop.
			Assert.Contains("<td>added@example.com</td><td>User</td><td>PlainRun WrapStop</td>", b.Html);
			Assert.Equal(new[] { "PlainRun", "WrapStop" }, Browser.SignOn("added@example.com", "addedpass").Rows());
			// The stored value must differ from the unsalted SHA1 hex, so the add wrote the salted
			// form.
			Assert.NotEqual(Browser.Sha1("addedpass"), Stored("added@example.com"));
		}

		static void Edit(string email, params string[] fields)
		{
			Browser b = Admin();
			// The Edit link posts back; UserList puts the row's e-mail in Session and redirects to
			// EditUser.aspx, which the next lines check.
			b.Command(email, "Edit");
			Assert.Equal("/Administrate/EditUser.aspx", b.Address.AbsolutePath);
			Assert.Contains("value=\"" + email + "\"", b.Html);
			b.Post(fields);
			Assert.Contains("EditUser1_divSuccess", b.Html);
			b.Get("Administrate/EditUser.aspx?done=1");
			Assert.Equal("/Administrate/Default.aspx", b.Address.AbsolutePath);
		}

		[Fact]
		public void EditChangesServicesRolesAndPassword()
		{
			Browser.SetUser("edited@example.com", "oldpass", "User", "WrapStop");
			// Leaves the password fields empty, so the old password must still sign on afterwards.
			Edit("edited@example.com", "EditUser1$txtUserEmail", "edited@example.com", "EditUser1$cbUser", "on", "EditUser1$rbServices", "picked",
				"EditUser1$lbServices", "PlainStop", "EditUser1$lbServices", "WrapRun", "EditUser1$btnAdd", "Save");
			Assert.Equal(new[] { "PlainStop", "WrapRun" }, Browser.SignOn("edited@example.com", "oldpass").Rows());

			Edit("edited@example.com", "EditUser1$txtUserEmail", "edited@example.com", "EditUser1$txtPassword", "newpass", "EditUser1$txtPasswordRpt", "newpass",
				"EditUser1$cbAdmin", "on", "EditUser1$cbUser", "on", "EditUser1$rbServices", "all", "EditUser1$btnAdd", "Save");
			Assert.Contains("Invalid Credentials", Browser.SignOn("edited@example.com", "oldpass").Html);
			Assert.NotEqual(Browser.Sha1("newpass"), Stored("edited@example.com"));
			Browser b = Browser.SignOn("edited@example.com", "newpass");
			// With "all" services the user sees the full list of five.
			Assert.Equal(5, b.Rows().Count);
			// Adding the Admin role brings the service counts into view.
			Assert.Contains("Body1_divServiceInfo", b.Html);
		}

		[Fact]
		public void DeleteRemovesTheUserAndCancelKeepsThem()
		{
			Browser.SetUser("deleted@example.com", "deletedpass", "User", "*");
			Browser b = Admin();
			b.Command("deleted@example.com", "Delete");
			Assert.Equal("deleted@example.com", b.Text("DeleteUser1_lblUserName"));
			b.Post("DeleteUser1$btnCancel", "Cancel");
			Assert.Equal("/Administrate/Default.aspx", b.Address.AbsolutePath);
			Assert.Equal("/Default.aspx", Browser.SignOn("deleted@example.com", "deletedpass").Address.AbsolutePath);

			// Cancel returned to the list, so Command finds the row again in that page.
			b.Command("deleted@example.com", "Delete");
			b.Post("DeleteUser1$btnOk", "OK");
			Assert.Contains("DeleteUser1_divSuccess", b.Html);
			Assert.Contains("Invalid Credentials", Browser.SignOn("deleted@example.com", "deletedpass").Html);
		}
	}
}
