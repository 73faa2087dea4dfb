/*
 * Runs the library's three features once each and prints the results: CSV rows mapped onto Item
 * fields, flags set in the hex-string and Base64-string bit sets, then two server requests whose
 * JSON replies come back through callbacks.
 */
using System;
using System.IO;
using SimpleJson;
using SyreVik.NET;
using SyreVik.Util;

namespace Example
{
	public class Item
	{
		public string Name;
		public int Count;
		public float Price;
		public bool Enabled;
	}

	public static class Program
	{
		public static void Main(string[] args)
		{
			// Without an argument the CSV is read from sample.csv beside the program's own binary,
			// not from the working directory.
			string csvPath = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "sample.csv");
			foreach (Item item in DataTable.CreateObjectsFromFile<Item>(csvPath))
				Console.WriteLine("Name=" + item.Name + " Count=" + item.Count + " Price=" + item.Price + " Enabled=" + item.Enabled);

			BitData bitData = new BitData();
			bitData.SetIndex(0);
			bitData.SetIndex(9);
			Console.WriteLine("BitData " + bitData.BitString + ", flag 9: " + bitData.IsContainIndex(9));
			BaseBitData baseBitData = new BaseBitData();
			baseBitData.SetIndex(3);
			baseBitData.SetIndex(17);
			Console.WriteLine("BaseBitData " + baseBitData.BitString + ", flag 17: " + baseBitData.IsContainIndex(17));

			HttpClient client = new HttpClient();
			JsonObject msg = new JsonObject();
			msg["name"] = "Sword";
			client.request("shop.buy", msg, reply => Console.WriteLine("reply: " + reply));
			client.request("shop.list", reply => Console.WriteLine("reply: " + reply));
		}
	}
}
