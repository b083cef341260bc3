/*
 * Takes a database file path and one or more shop names, makes sure Dp_Info exists with its
 * columns, inserts one row per name stamped with the current local time, then prints every row's
 * id, Dp_no and ShouQuan_state in id order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using WeiDian.common;

namespace Example
{
    public class Program
    {
        public static int Main(string[] args)
        {
            // Needs the database path plus at least one shop name; with fewer arguments it prints
            // usage and exits with code 1.
            if (args.Length < 2)
            {
                Console.WriteLine("usage: Example <shop database file> <shop name> [<shop name> ...]");
                return 1;
            }
            string db = args[0];
            SQLiteHelper.CreateDp_Table(db);
            // Runs after CreateDp_Table, so the column top-up works on a table that already
            // exists.
            SQLiteHelper.BuQi_SqliteZiduan_new_pl(db, "Dp_Info");
            for (int i = 1; i < args.Length; i++)
            {
                List<SQLiteParameter> para = new List<SQLiteParameter>();
                para.Add(new SQLiteParameter("@Dp_no", args[i]));
                para.Add(new SQLiteParameter("@save_time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")));
                // The trailing select makes ExecuteSql return the new row's id, as the tests
                // check.
                int id = SQLiteHelper.ExecuteSql("insert into Dp_Info (Dp_no, save_time) values (@Dp_no, @save_time); select last_insert_rowid()", para, db);
                Console.WriteLine("added shop " + args[i] + " with id " + id);
            }
            DataTable dt = SQLiteHelper.QueryData("select id, Dp_no, ShouQuan_state from Dp_Info order by id", db);
            Console.WriteLine("shops in " + db + ":");
            foreach (DataRow row in dt.Rows)
            {
                Console.WriteLine(row["id"] + "\t" + row["Dp_no"] + "\t" + row["ShouQuan_state"]);
            }
            return 0;
        }
    }
}
