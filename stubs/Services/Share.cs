// Stand-in for the share service: writes the feedback mail that would be opened to standard error.
using System;

namespace BMCommon
{
	public static class Share
	{
		public static void SendFeedback()
		{
			Console.Error.WriteLine("Share.SendFeedback: mail subject=\"Feedback\"");
		}
	}
}
