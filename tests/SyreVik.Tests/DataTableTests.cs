/*
 * Checks DataTable's parsing of CSV text and its mapping of rows onto public fields of a type,
 * using one sample that mixes a quoted cell, a blank line, unparsable numbers, a short row and
 * booleans in different cases.
 */
using System.Globalization;
using System.IO;
using SyreVik.Util;
using Xunit;

namespace SyreVik.Tests
{
	public class DataTableTests
	{
		public class Row
		{
			public string Name;
			public int Count;
			public float Price;
			public bool Enabled;
			public int Unmapped = 7;
		}

		/// <summary>
		/// Of the five data lines, the blank one and the two-cell Short row are dropped, leaving
		/// Sword, Shield and Bow as records 0 to 2.
		/// </summary>
		const string Csv = "Name,Count,Price,Enabled\n\"Sword\",3,2.5,1\n\nShield,x,y,True\nShort,1\nBow,4,1.5,TRUE\n";

		[Fact]
		public void DataTable_LooksUpCellsByRowAndColumn()
		{
			DataTable table = new DataTable("Name,Count,Price\nSword,3,2.5\n");
			Assert.Equal(1, table.RecordCount);
			Assert.Equal("Sword", table.GetData(0, "Name"));
			Assert.Equal(3, table.GetIntData(0, "Count"));
			Assert.Equal(2.5f, table.GetFloatData(0, "Price"));
		}

		[Fact]
		public void DataTable_Rules()
		{
			DataTable table = new DataTable(Csv);
			Assert.Equal(3, table.RecordCount);
			// Empty and whitespace-only lines are not counted as records.
			Assert.Equal(1, new DataTable("Name\n\n  \nA\n").RecordCount);
			Assert.Equal("Sword", table.GetData(0, "Name"));
			Assert.Equal("Bow", table.GetData(2, "Name"));
			Assert.Null(table.GetData(0, "Missing"));
			Assert.Null(table.GetData(3, "Name"));
			Assert.Null(table.GetData(-1, "Name"));
			// Shield's x and y read as zero instead of throwing.
			Assert.Equal(0, table.GetIntData(1, "Count"));
			Assert.Equal(0f, table.GetFloatData(1, "Price"));
		}

		[Fact]
		public void CreateDataObjectByTable_FillsFields()
		{
			Row[] rows = new DataTable(Csv).CreateDataObjectByTable<Row>();
			Assert.Equal(3, rows.Length);
			Assert.Equal("Sword", rows[0].Name);
			Assert.Equal(3, rows[0].Count);
			Assert.Equal(2.5f, rows[0].Price);
			// Unmapped has no column, so its initializer value survives the mapping.
			Assert.Equal(7, rows[0].Unmapped);
			Assert.Equal(new[] { true, false, true }, new[] { rows[0].Enabled, rows[1].Enabled, rows[2].Enabled });
			Assert.False(new DataTable("Enabled\nyes\n").CreateDataObjectByTable<Row>()[0].Enabled);
			Assert.True(new DataTable("Enabled\ntrue\n").CreateDataObjectByTable<Row>()[0].Enabled);
			CultureInfo culture = CultureInfo.CurrentCulture;
			// Under a culture whose decimal separator is a comma, 2.5 must still parse the same
			// through GetFloatData and through field mapping; the finally restores the culture so
			// other tests are unaffected.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			DataTable table = new DataTable(Csv);
			try { Assert.Equal(new[] { 2.5f, 2.5f }, new[] { table.GetFloatData(0, "Price"), table.CreateDataObjectByTable<Row>()[0].Price }); }
			finally { CultureInfo.CurrentCulture = culture; }
		}

		[Fact]
		public void CreateObjectsFromFile_ReadsCsvFile()
		{
			string path = Path.GetTempFileName();
			try
			{
				File.WriteAllText(path, Csv);
				Row[] rows = DataTable.CreateObjectsFromFile<Row>(path);
				Assert.Equal(new[] { "Sword", "Shield", "Bow" }, new[] { rows[0].Name, rows[1].Name, rows[2].Name });
			}
			finally { File.Delete(path); }
		}
	}
}
