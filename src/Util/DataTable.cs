/*
 * Parses comma-separated text whose first line holds column names into rows of trimmed strings,
 * then reads cells by row and column name or maps every row onto a new object of a given type. All
 * parsing happens once in the constructor. Lookups and the typed readers only index the stored
 * arrays, falling back to null or 0 when a row, a column or a number is missing.
 * CreateDataObjectByTable matches public fields to columns by name and converts string, int, float
 * and bool values, leaving fields of any other type at their defaults.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;

namespace SyreVik.Util
{
	public class DataTable
	{
		
		Dictionary<string,int>  m_ColumnNameIndexMap = new Dictionary<string, int>();
		List<string[]> 			m_DataRecordList 	 = new List<string[]>();
		
		/// <summary>
		/// Reads the whole file into memory, then builds one T per data row.
		/// </summary>
		public static T[] CreateObjectsFromFile<T>( string inFileName )
		{
			using ( StreamReader streamReader = new System.IO.StreamReader (inFileName))
			{
				DataTable dataTable= new DataTable(streamReader.ReadToEnd());
				return dataTable.CreateDataObjectByTable<T>();
			}
		}
		
		public DataTable( string inAllText )
		{
			StringReader sReader  = new StringReader(inAllText);
			string read			  = sReader.ReadLine();
			// Empty text gives a table with no columns and no rows.
			if(read == null) return;
			
			string[] columnName = read.Split(',');
			for(int indexTmp=0;indexTmp<columnName.Length ; indexTmp++)
			{
				// A repeated column name maps to its last position.
				m_ColumnNameIndexMap[columnName[indexTmp]] = indexTmp;
			}
			
			for(;;)
			{
				string oneRecord = sReader.ReadLine();
				if(oneRecord == null) return;
				
				if( string.IsNullOrEmpty( oneRecord.Trim() ) )
				{ continue; }
				
				// Quotes are not honoured here, so a quoted value that contains a comma is split
				// into two fields.
				string[] splitArr = oneRecord.Split(new string[]{",","\r\n", "\r", "\n"}, StringSplitOptions.None);
				// Rows with fewer fields than column names are dropped; extra fields are ignored.
				if(splitArr.Length<columnName.Length) continue;
				string[] recordStrs = new string[columnName.Length];
				for(int indexTmp=0;indexTmp<recordStrs.Length ;indexTmp ++)
				{
					if(indexTmp < splitArr.Length)
						recordStrs[indexTmp] = splitArr[indexTmp].Trim().Trim('"');
				}
				m_DataRecordList.Add (recordStrs);
			}
		}
		
		public int RecordCount { get{ return m_DataRecordList.Count;}}
		
		public string GetData( int inIndex, string inColumnName )
		{
			int indexTMP;
			// A row index out of range or an unknown column gives null.
			if( inIndex< 0 || inIndex>= m_DataRecordList.Count ) return null;
			if( !m_ColumnNameIndexMap.TryGetValue(inColumnName,out indexTMP) ) return null;
			return m_DataRecordList[inIndex][indexTMP];
		}
		
		public int GetIntData( int inIndex, string inColumnName )
		{
			string tmpString = GetData(inIndex,inColumnName);
			int    tmpValue  = 0;
			// Empty or non-numeric cells read as 0, which cannot be told apart from a real 0.
			return tmpString==null ||  !int.TryParse(tmpString,out tmpValue ) ? 0:tmpValue;
		}
		
		public float GetFloatData( int inIndex, string inColumnName )
		{
			string tmpString = GetData(inIndex,inColumnName);
			float    tmpValue  = 0;
			// Invariant culture makes the dot the decimal mark whatever the machine's locale.
			return tmpString==null ||  !float.TryParse(tmpString,NumberStyles.Float|NumberStyles.AllowThousands,CultureInfo.InvariantCulture,out tmpValue ) ? 0:tmpValue;
		}

		
		public T[] CreateDataObjectByTable<T>()
		{
			Type 		targetType = typeof(T);
			FieldInfo[] Fields = targetType.GetFields();
			List<FieldInfo> FieldInfoList = new List<FieldInfo>();
			List<int>		FieldIndexList = new List<int>();
			
			for(int fieldIndex =0; fieldIndex<Fields.Length; fieldIndex++)
			{
				// A field is filled only when its name matches a header exactly, including case.
				if( m_ColumnNameIndexMap.ContainsKey( Fields[fieldIndex].Name) )
				{
					FieldInfoList.Add(Fields[fieldIndex]);
					FieldIndexList.Add( m_ColumnNameIndexMap[Fields[fieldIndex].Name] );
				}
			}
			
				T[] outTs = new T[RecordCount];
				for( int tmpRecord = 0;tmpRecord<outTs.Length;tmpRecord++)
				{
					// T needs a public parameterless constructor; otherwise GetConstructor returns
					// null and this call throws.
					outTs[tmpRecord] = (T)targetType.GetConstructor(new Type[0] ).Invoke( new object[0] );
					for( int fieldIndex = 0 ; fieldIndex< FieldInfoList.Count ; fieldIndex++)
					{
						FieldInfo field = FieldInfoList[fieldIndex];
						if( field.FieldType.Equals(typeof(string)) )
							field.SetValue( outTs[tmpRecord] , GetDataByIndex ( tmpRecord , FieldIndexList[fieldIndex]));
						else if( field.FieldType.Equals(typeof(int)) )
							field.SetValue( outTs[tmpRecord] , GetIntDataByIndex ( tmpRecord , FieldIndexList[fieldIndex]));
						else if( field.FieldType.Equals(typeof(float)) )
							field.SetValue( outTs[tmpRecord] , GetFloatDataByIndex ( tmpRecord , FieldIndexList[fieldIndex]));
						else if(field.FieldType.Equals(typeof(bool)) )
						{
							string tmpstring = GetDataByIndex(tmpRecord , FieldIndexList[fieldIndex]);
							// Only "1", "true" and "TRUE" count as true; "True", "yes" or an empty
							// cell give false.
							if(tmpstring =="1"||tmpstring =="true"||tmpstring =="TRUE")
							field.SetValue( outTs[tmpRecord] , true );
							else
							field.SetValue( outTs[tmpRecord] , false );
						}
					}
				}
				return outTs;
			
		}
		
		/// <summary>
		/// Index-based counterparts of the public readers, which let the column index found once
		/// per field be reused for every row.
		/// </summary>
		string GetDataByIndex( int inIndex, int inColumnIndex )
		{
			if( inIndex< 0 || inIndex>= m_DataRecordList.Count ) return null;
			if( inColumnIndex< 0 || inColumnIndex>= m_DataRecordList[inIndex].Length ) return null;
			return m_DataRecordList[inIndex][inColumnIndex];
		}
		
		int GetIntDataByIndex( int inIndex, int inColumnIndex )
		{
			string tmpString = GetDataByIndex(inIndex,inColumnIndex);
			int    tmpValue  = 0;
			return tmpString==null ||  !int.TryParse(tmpString,out tmpValue ) ? 0:tmpValue;
		}
		
		float GetFloatDataByIndex( int inIndex, int inColumnIndex )
		{
			string tmpString = GetDataByIndex(inIndex,inColumnIndex);
			float    tmpValue  = 0;
			return tmpString==null ||  !float.TryParse(tmpString,NumberStyles.Float|NumberStyles.AllowThousands,CultureInfo.InvariantCulture,out tmpValue ) ? 0:tmpValue;
		}
	}
}
