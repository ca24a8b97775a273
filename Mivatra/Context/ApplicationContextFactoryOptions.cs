/*
 * Mutable settings read by ApplicationContextFactory. A new instance, which Default returns, has
 * the flag off and both paths null.
 */
namespace Mivatra.Context
{
    public class ApplicationContextFactoryOptions : IApplicationContextFactoryOptions
	{
		#region Properties

		public string ConfigFileName { get; set; }

		/// <summary>
		/// The factory reads ConfigFileName only when this flag is true.
		/// </summary>
		public bool OverrideConfigFileName { get; set; }

		public string PrivateAppDataPath { get; set; }

		#endregion Properties

		#region Methods

		public static ApplicationContextFactoryOptions Default()
		{
			return new ApplicationContextFactoryOptions();
		}

		#endregion Methods
	}
}
