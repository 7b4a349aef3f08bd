/*
 * Writes one API call's company code, request and response JSON, response message, exception text,
 * timestamp and module name as a row in a MySQL table, then reads back the largest Apiowncode in
 * that table.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Windows;
using MySql.Data.MySqlClient;

namespace DorteNex
{
    public class StoreApiHistory
    {
        /// <summary>
        /// All seven values reach the INSERT as bound parameters, so quotes or semicolons inside
        /// the JSON text are stored as data rather than parsed as SQL.
        /// </summary>
        public void storeApiRequest(string CompCode, string connectionString, string jsonRequest, string jsonResponse, string responseMessage, string exception, string apiName)
        {
            try
            {
                string InserQuery = "INSERT INTO APIRequestTable (Compcode,RequestJson,ResponseJson,Response,Exception,DateTime,ApiModule) VALUES("
                 + "@CompCode,@RequestJson,@ResponseJson,@Response,@Exception,@DateTime,@ApiModule);";

                MySqlConnection connection = new MySqlConnection(connectionString);
                MySqlCommand cmd = new MySqlCommand(InserQuery, connection);
                cmd.Parameters.AddWithValue("@CompCode", CompCode);
                cmd.Parameters.AddWithValue("@RequestJson", jsonRequest);
                cmd.Parameters.AddWithValue("@ResponseJson", jsonResponse);
                cmd.Parameters.AddWithValue("@Response", responseMessage);
                cmd.Parameters.AddWithValue("@Exception", exception);
                // The time is stored as text in day/month/year 24-hour form with minutes only, so
                // calls within the same minute get the same value, and sorting the text orders by
                // day first rather than by time.
                cmd.Parameters.AddWithValue("@DateTime", DateTime.Now.ToString("dd/MM/yyyy HH:mm"));
                cmd.Parameters.AddWithValue("@ApiModule", apiName);
                connection.Open();
                // ExecuteReader runs the INSERT; closing the connection on the next line also ends
                // this reader.
                MySqlDataReader rdr = cmd.ExecuteReader();
                connection.Close();

                // Sorting by Apiowncode descending with LIMIT 1 returns at most the single highest
                // code.
                string ToGetCode = "SELECT Apiowncode FROM APIRequestTable ORDER BY Apiowncode DESC LIMIT 1;";
                connection.Open();
                rdr = new MySqlCommand(ToGetCode, connection).ExecuteReader();

                // With LIMIT 1 this loop runs once at most, and not at all on an empty table.
                while (rdr.Read())
                {
                    string APICODE = rdr.GetString("Apiowncode");
                }
                connection.Close();
            }
            catch (Exception)
            {
            }
        }
    }
}
