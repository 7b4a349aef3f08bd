/*
 * Holds one row of the ScheduleMaster table. Rows are read and new codes are taken through
 * MySQL_Helper. The parameterless constructor gives zero and empty-string defaults, the int
 * constructor loads the row for a code, and getScheduleOwncode sets ScheduleOwnCode to the next
 * free number.
 */
using System;
namespace RalleTor
{
public class Schedule
{ 
	#region default Constructor
	public Schedule()
	{
		ScheduleOwnCode = 0;
		ScheduleType = 0;
		StartDate = 0;
		StartTime = "";
		NoofDays = 0;
		NoofWeeks = 0;				
		WeekList = "";
		MonthList = "";
		DaysList = "";
		WeekIndex = "";
		IsTemplate = "";
	}
	#endregion
	
	public int ScheduleOwnCode{get;set;}
	public int ScheduleType{get;set;}
	public int StartDate{get;set;}
	public string StartTime{get;set;}
	public int NoofDays{get;set;}
	public int NoofWeeks {get;set;}			
	public string WeekList{get;set;}
	public string MonthList{get;set;}
	public string DaysList{get;set;}
	public string WeekIndex{get;set;}
	public string IsTemplate{get;set;}
	
	/// <summary>
	/// This does not chain to the default constructor, so if no row matches, the strings stay null
	/// and the ints stay 0. If several rows match, the last one wins. An error is shown and
	/// swallowed, which can leave a partly filled object.
	/// </summary>
	public Schedule(int owncode)
	{
		try {
			string mysqlstr;
			mysqlstr = "select * from ScheduleMaster where ScheduleOwnCode = "+owncode;			
			using (MySql.Data.MySqlClient.MySqlDataReader rd = MysqlHelper.MySQL_Helper.ExecuteReader(mysqlstr))
			{
				while (rd.Read()) {
					ScheduleOwnCode = Convert.ToInt32(rd["ScheduleOwnCode"]);
					ScheduleType = Convert.ToInt32(rd["ScheduleType"]);
					StartDate = Convert.ToInt32(rd["StartDate"]);
					StartTime = rd["StartTime"].ToString();
					NoofDays = Convert.ToInt32(rd["NoOfDays"]);
					NoofWeeks = Convert.ToInt32(rd["NoOfWeeks"]);
					WeekList = rd["WeekList"].ToString();
					MonthList= rd["MonthList"].ToString();
					DaysList = rd["DaysList"].ToString();
					WeekIndex= rd["WeekIndexList"].ToString();
					IsTemplate= rd["IsTemplate"].ToString();
				}
			}
		} catch(Exception ex) {
			System.Windows.Forms.MessageBox.Show(ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK);
		}			
	}
	
	/// <summary>
	/// Fill schedule maximum + 1, getting last maximum value from table
	/// and fill into ScheduleOwnCode property
	/// </summary>
	
	public void getScheduleOwncode()
	{
		try {	
			string str;
            // ifnull turns the MAX of an empty table into 0, so the first code is 1; with codes 1
            // to 5 stored, it yields 6.
            str = "SELECT ifnull(MAX(ScheduleOwnCode),0)+1 FROM ScheduleMaster;";
            ScheduleOwnCode = Convert.ToInt32(MysqlHelper.MySQL_Helper.ExecuteScalar(str));
        } catch(Exception ex) {
			System.Windows.Forms.MessageBox.Show(ex.ToString());
			// ScheduleOwnCode is set to 1 before the rethrow, so a caller that catches the
			// exception still finds a value.
			ScheduleOwnCode = 1;
			throw;
		}
	}
	
	/// <summary>
	/// Members are numbered from 1: Daily 1, Weekly 2, Monthly 3, Once 4.
	/// </summary>
	public enum TypeOfSchedule{
		Daily = 1,
		Weekly,
		Monthly,
		Once
	};
}
}
