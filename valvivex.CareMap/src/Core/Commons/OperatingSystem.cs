/*
 * Sorts the running Windows version into one of three enum values using the major and minor
 * numbers from Environment.OSVersion. OSType tests Win10 before Win8 and otherwise returns Win7,
 * so any version below major 6, or 6.0 and 6.1, reports Win7.
 */
using System;
namespace valvivex.CareMap.Core.Commons
{
	public static class OperatingSystem
	{
		public enum OperatingSystemType
		{
			Win7,
			Win8,
			Win10
		}

		public static OperatingSystemType OSType()
		{
			if (IsWin10())
			{
				return OperatingSystemType.Win10;
			}

			if (IsWin8())
			{
				return OperatingSystemType.Win8;
			}

			return OperatingSystemType.Win7;
		}

		private static bool IsXP()
		{
			if (Environment.OSVersion.Version.Major >= 6)
			{
				return false;
			}

			return true;
		}

		private static bool IsWin10()
		{
			if (IsXP() || IsWin8())
			{
				return false;
			}

			// Only major 6 or higher that is not 6.2 or 6.3 gets here. For example, 6.1 gives
			// false, while 6.4 or 10.0 gives true.
			if (Environment.OSVersion.Version.Major <= 6 && Environment.OSVersion.Version.Minor <= 3)
			{
				return false;
			}

			return true;
		}

		private static bool IsWin8()
		{
			if (IsXP())
			{
				return false;
			}

			if (Environment.OSVersion.Version.Major != 6 || Environment.OSVersion.Version.Minor < 2 || Environment.OSVersion.Version.Minor > 3)
			{
				return false;
			}

			return true;
		}
	}
}
