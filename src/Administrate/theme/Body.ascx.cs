namespace pd.net.Administrate.theme
{
	/// <summary>
	///		Summary description for Body.
	/// </summary>
	public class Body : pd.net.theme.Body
	{
		/// <summary>
		///   If this user controll is running in a sub directory, this method will return the path off of
		///   the root. 
		/// </summary>
		/// <returns></returns>
		protected override string sBaseURL()
		{
			// This control sits one folder below the root, so every URL gets ../ prepended.
			return "../";
		}
	}
}
