using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pd.net.Tests
{
	/// <summary>
	/// Uses the site started by test.sh as a browser does: cookies, hidden form fields, postbacks.
	/// </summary>
	public class Browser
	{
		public static readonly string Site = Environment.GetEnvironmentVariable("PD_RUN");
		public static readonly string Admin = Environment.GetEnvironmentVariable("PD_EMAIL");
		public static readonly string AdminPassword = Environment.GetEnvironmentVariable("PD_PASSWORD");
		static readonly Uri Root = new Uri("http://127.0.0.1:" + Environment.GetEnvironmentVariable("PD_PORT") + "/");

		CookieContainer cookies = new CookieContainer();
		public string Html;
		public Uri Address;

		public static Browser SignOn(string email, string password)
		{
			Browser b = new Browser();
			b.Get("Logon.aspx");
			b.Post("txtEmail", email, "txtPassword", password, "btnSignOn", "Sign On");
			return b;
		}

		public static Browser SignOnAdmin()
		{
			return SignOn(Admin, AdminPassword);
		}

		public string Get(string path)
		{
			return Send(new Uri(Root, path), null);
		}

		/// <summary>Posts the page's form back with its hidden fields and the given name, value pairs.</summary>
		public string Post(params string[] fields)
		{
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (Match m in Regex.Matches(Html, "<input[^>]*type=\"hidden\"[^>]*>"))
			{
				Match name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
				Match value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
				if (name.Success)
					form[name.Groups[1].Value] = WebUtility.HtmlDecode(value.Groups[1].Value);
			}
			for (int i = 0; i < fields.Length; i += 2)
				form.Remove(fields[i]);
			StringBuilder body = new StringBuilder();
			foreach (KeyValuePair<string, string> f in form)
				body.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value)).Append('&');
			for (int i = 0; i < fields.Length; i += 2)
				body.Append(Uri.EscapeDataString(fields[i])).Append('=').Append(Uri.EscapeDataString(fields[i + 1])).Append('&');
			return Send(Address, body.ToString());
		}

		/// <summary>Clicks an image button, such as Body1$ibtnFilter.</summary>
		public string Click(string imageButton)
		{
			return Post(imageButton + ".x", "1", imageButton + ".y", "1");
		}

		/// <summary>Follows the first postback link with the given text, such as a grid's sort header.</summary>
		public string PostBack(string linkText, string html = null)
		{
			Match m = Regex.Match(html ?? Html, "__doPostBack\\((?:'|&#39;)([^'&]+)(?:'|&#39;)[^>]*>" + linkText + "<");
			return Post("__EVENTTARGET", m.Groups[1].Value);
		}

		/// <summary>Follows a grid command link (Select, View, Edit) of the row whose cell holds the key.</summary>
		public string Command(string key, string command)
		{
			foreach (string row in Html.Split(new string[] { "<tr" }, StringSplitOptions.None))
			{
				if (row.Contains("<td>" + key + "</td>"))
					return PostBack(command, row);
			}
			throw new Exception(key + " is not in the list");
		}

		/// <summary>The service names of the grid, in its order.</summary>
		public List<string> Rows()
		{
			List<string> rows = new List<string>();
			foreach (Match m in Regex.Matches(Html, "</td><td>([^<]*)</td><td>(?:Running|Stopped)</td>"))
				rows.Add(m.Groups[1].Value);
			return rows;
		}

		public string Text(string id)
		{
			return Regex.Match(Html, "id=\"" + id + "\"[^>]*>([^<]*)<").Groups[1].Value;
		}

		public string Image(string id)
		{
			return Regex.Match(Html, "id=\"" + id + "\"[^>]*src=\"([^\"]*)\"").Groups[1].Value;
		}

		string Send(Uri uri, string body)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.CookieContainer = cookies;
			if (body != null)
			{
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				byte[] data = Encoding.UTF8.GetBytes(body);
				request.GetRequestStream().Write(data, 0, data.Length);
			}
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Address = response.ResponseUri;
				Html = reader.ReadToEnd();
			}
			return Html;
		}

		/// <summary>Adds or replaces a user in the site's Users.config.</summary>
		public static void SetUser(string email, string password, string roles, string services)
		{
			DataSet ds = new DataSet();
			string path = Path.Combine(Site, "Users.config");
			ds.ReadXml(path);
			foreach (DataRow old in ds.Tables[0].Select("UserEmail='" + email + "'"))
				old.Delete();
			ds.Tables[0].Rows.Add(email, Sha1(password), roles, services);
			ds.WriteXml(path);
		}

		/// <summary>The unsalted form in which Users.config held passwords before they were salted.</summary>
		public static string Sha1(string password)
		{
			return BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(password))).Replace("-", "");
		}
	}
}
