// The stand-in phone: it does the host's part for the app on the Android stand-in. It starts the
// launcher activity, shows the current screen as text and takes typed commands, which go through
// the stand-in's driver (Android.Testing.Phone).
using System;
using System.IO;
using Android.Testing;

namespace Arrange.Device
{
	public static class Program
	{
		const string Help = "commands: tap <view> | type <view> <text> | row <n> [list] | choose <text> | menu <item> | popup <item> | pull <view> | date <yyyy-MM-dd> | time <hh:mm> | back | alarms | fire (every alarm now) | reboot | quit";

		public static int Main()
		{
			// The app keeps its database in the phone's personal folder.
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify));
			Phone.Launch(typeof(ArrangeV3.Droid.HomeActivity).Assembly);
			Console.WriteLine(Help);
			Show();
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
				if (parts.Length == 0) continue;
				string arg = parts.Length > 1 ? parts[1] : string.Empty;
				try
				{
					switch (parts[0])
					{
						case "quit": return 0;
						case "tap": Phone.Tap(arg); break;
						case "type":
							var typed = arg.Split(' ', 2);
							Phone.Type(typed[0], typed.Length > 1 ? typed[1] : string.Empty);
							break;
						case "row":
							var row = arg.Split(' ', 2);
							Phone.TapRow(int.Parse(row[0]), row.Length > 1 ? row[1] : null);
							break;
						case "choose": Phone.Choose(arg); break;
						case "menu": Phone.Menu(arg); break;
						case "popup": Phone.Popup(arg); break;
						case "pull": Phone.Pull(arg); break;
						case "date": Phone.PickDate(DateTime.Parse(arg)); break;
						case "time":
							var time = TimeSpan.Parse(arg);
							Phone.PickTime(time.Hours, time.Minutes);
							break;
						case "back": Phone.Back(); break;
						case "alarms":
							foreach (var alarm in Phone.Alarms) Console.WriteLine($"alarm {alarm.RequestCode} due {alarm.Due}");
							break;
						// Every listed alarm runs at once, whatever its due time, unlike Android,
						// which fires an alarm only when it falls due.
						case "fire": foreach (var alarm in Phone.Alarms) Phone.Fire(alarm); break;
						case "reboot": Phone.Reboot(); break;
						default: Console.WriteLine(Help); continue;
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("! " + e.Message);
				}
				Show();
				if (Phone.Activities.Count == 0)
				{
					Console.WriteLine("(the app has closed)");
					return 0;
				}
			}
			return 0;
		}

		static int _toasts;

		static void Show()
		{
			var toasts = Phone.Toasts;
			for (; _toasts < toasts.Count; _toasts++) Console.WriteLine("toast: " + toasts[_toasts]);
			Console.WriteLine(Phone.Screen());
		}
	}
}
