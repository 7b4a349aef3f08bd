/*
 * Loads one company's name, two address lines and a from/to date pair by company code, filling the
 * properties inside the constructor from a single joined query. The name comes from the master
 * row, and each other value comes from its own detail row, picked by field number 20, 30, 40 or
 * 50. Dates are stored as day counts and turned into DateTime values here. Any failure is
 * swallowed after the reader is closed, which leaves unread properties at their defaults.
 */
using System;
using MySql.Data.MySqlClient;
using MysqlHelper;

namespace BasicClasses
{
    public class Company
    {
        // It is Used to fill the Company Datails. 
        public int CompanyCode { get; set; }
        public string CompanyName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public DateTime CompanyFromDate { get; set; }
        public DateTime CompanyToDate { get; set; }

        public Company(int CompCode)
        {
            MySqlDataReader RCompanyMaster = null;
            try
            {
                // Every join is an inner join, so a company lacking any of the four detail rows
                // yields no row and no property is set, CompanyCode included.
                string CompanyMaster =
                    " SELECT A.Description NAME,B.FieldValue Address1,C.FieldValue Address2,D.FieldValue CompFromDate,"
                    + "E.FieldValue CompToDate FROM PrimeMasters A  JOIN PrimeMasterDetails B ON A.compcode = B.Compcode "
                    + "AND A.MasterType = B.MasterType AND A.MasterCode = B.MasterCode   AND B.FieldNo = 20  "
                    + "JOIN PrimeMasterDetails C ON A.compcode = C.Compcode AND A.MasterType = C.MasterType "
                    + "AND A.MasterCode = C.MasterCode   AND C.FieldNo = 30  JOIN PrimeMasterDetails D ON "
                    + "A.compcode = D.Compcode AND  A.MasterType = D.MasterType AND A.MasterCode = D.MasterCode   "
                    + "AND D.FieldNo = 40  JOIN PrimeMasterDetails E ON A.compcode = E.Compcode AND A.MasterType = E.MasterType "
                    + "AND A.MasterCode = E.MasterCode   AND E.FieldNo = 50  WHERE A.compcode = " + CompCode + " AND A.MasterType =3"
                    + " AND A.MasterCode = " + CompCode;

                RCompanyMaster = MySQL_Helper.ExecuteReader(CompanyMaster);
                // If several rows match, each one overwrites the properties and the last one read
                // wins.
                while (RCompanyMaster.Read())
                {
                    CompanyCode = CompCode;
                    CompanyName = RCompanyMaster.GetString(0);
                    Address1 = RCompanyMaster.GetString(1);
                    Address2 = RCompanyMaster.GetString(2);

                    // The stored number is a day offset from 28 Dec 1800, so 0 gives 28 Dec 1800
                    // and 1 gives 29 Dec 1800.
                    CompanyFromDate = new DateTime(1800, 12, 28);
                    CompanyFromDate = CompanyFromDate.AddDays(RCompanyMaster.GetInt32(3));

                    CompanyToDate = new DateTime(1800, 12, 28);
                    CompanyToDate = CompanyToDate.AddDays(RCompanyMaster.GetInt32(4));
                }
                RCompanyMaster.Close();
            }
            catch (Exception)
            {
                if (RCompanyMaster != null)
                {
                    RCompanyMaster.Close();
                }
            }
        }
    }
}
