namespace pd.net.classes
{
	/// <summary>
	/// Base class of the site's pages.
	/// </summary>
	public class PageBase : System.Web.UI.Page
	{
	}
}
