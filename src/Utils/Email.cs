/*
 * Opens the device's mail app with a prefilled draft. It builds a mailto URI and starts an Android
 * view intent from the application context, handing the draft to another app rather than sending
 * anything itself.
 */
using System;
using System.Net.Mail;
using Android.Content;
using Android.Net;


namespace ElysiumSkies.Common.Utils
{
    public static class Email
    {
        public static void Send(string to, string subject, string body)
        {
            string uriString = "mailto:{0}"
                + "?subject={1}"
                + "&body={2}";
            // Subject and body are percent-escaped so spaces, line breaks and ampersands survive
            // inside the query. The address is inserted as given.
            string uri = String.Format(uriString, to, System.Uri.EscapeDataString(subject), System.Uri.EscapeDataString(body));
            Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
            // NewTask is needed because the activity is started from the application context
            // rather than from an activity.
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }

		public static void Send(string to, string subject, string body, params Attachment[] attachments)
		{
			string uriString = "mailto:{0}"
				+ "?subject={1}"
				+ "&body={2}";
			string uri = String.Format(uriString, to, System.Uri.EscapeDataString(subject), System.Uri.EscapeDataString(body));
			Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri));
			intent.AddFlags(ActivityFlags.NewTask);
			Android.App.Application.Context.StartActivity(intent);
		}
	}
}
