using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using WeiDian.common;
using Xunit;

namespace WeiDian.common.Tests
{
    public class SQLiteHelperTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own GUID-based file
        /// name.
        /// </summary>
        private readonly string db = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");

        public void Dispose()
        {
            // File.Delete does not throw when the file was never created.
            File.Delete(db);
        }

        /// <summary>
        /// Every value goes through ToString, so a numeric default reads back as "0" and a DBNull
        /// as an empty string.
        /// </summary>
        private static List<string> Column(DataTable dt, string name)
        {
            return dt.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToList();
        }

        private List<string> Columns(string table)
        {
            return Column(SQLiteHelper.QueryData("PRAGMA table_info(" + table + ")", db), "name");
        }

        [Fact]
        public void CreateMethodsMakeTheirTablesAndKeepRows()
        {
            SQLiteHelper.CreateDp_Table(db);
            SQLiteHelper.CreateDpFenZu_Table(db);
            SQLiteHelper.CreateToken_Table(db);
            SQLiteHelper.CreateMail_Table(db);
            SQLiteHelper.CreateTable(db);
            List<string> tables = Column(SQLiteHelper.QueryData("select name from sqlite_master where type = 'table' order by name", db), "name");
            // Subset rather than Equal, so any other tables listed in sqlite_master do not fail
            // the test.
            Assert.Subset(new HashSet<string>(tables), new HashSet<string> { "Dp_Info", "Dp_Group", "Tokens", "Mail_Info", "goods" });

            Assert.True(SQLiteHelper.CUDData("insert into Dp_Info (Dp_no) values ('shop')", db));
            // Calling CreateDp_Table again must leave the inserted row in place; ShouQuan_state
            // reads "0" although the insert set only Dp_no.
            SQLiteHelper.CreateDp_Table(db);
            DataTable dt = SQLiteHelper.QueryData("select Dp_no, ShouQuan_state from Dp_Info", db);
            Assert.Equal(new[] { "shop" }, Column(dt, "Dp_no"));
            Assert.Equal(new[] { "0" }, Column(dt, "ShouQuan_state"));
        }

        [Fact]
        public void CreatGoodDbMakesTheDaysGoodsFileOnceAndKeepsItsRows()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string before = Directory.GetCurrentDirectory();
            try
            {
                // CreatGoodDb takes no path, so the test switches to a fresh folder and expects
                // the file under goods with today's date in its name.
                Directory.SetCurrentDirectory(dir);
                SQLiteHelper.CreatGoodDb();
                string goods = Path.Combine(dir, "goods", DateTime.Now.ToString("yyyy-MM-dd") + "_商品数据.db");
                Assert.True(File.Exists(goods));
                Assert.Contains("old_goods_id", Column(SQLiteHelper.QueryData("PRAGMA table_info(goods)", goods), "name"));
                Assert.True(SQLiteHelper.CUDData("insert into goods (goods_id) values ('g1')", goods));
                // A second call on the same day must neither recreate the file nor drop the
                // inserted row.
                SQLiteHelper.CreatGoodDb();
                Assert.Equal(new[] { "g1" }, Column(SQLiteHelper.QueryData("select goods_id from goods", goods), "goods_id"));
            }
            finally
            {
                // Restored in finally so a failed assertion cannot leave later tests working in
                // the deleted folder.
                Directory.SetCurrentDirectory(before);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void CUDDataWritesAndQueryDataReads()
        {
            SQLiteHelper.CreateToken_Table(db);
            Assert.True(SQLiteHelper.CUDData("insert into Tokens (phone, state) values ('1', 'new')", db));
            Assert.True(SQLiteHelper.CUDData("update Tokens set state = 'used' where phone = '1'", db));
            Assert.Equal(new[] { "used" }, Column(SQLiteHelper.QueryData("select state from Tokens", db), "state"));
            Assert.True(SQLiteHelper.CUDData("delete from Tokens where phone = '1'", db));
            Assert.Empty(SQLiteHelper.QueryData("select * from Tokens", db).Rows);

            // Failures are reported rather than thrown: CUDData returns false for a missing table,
            // and QueryData returns a table with no columns for a missing column.
            Assert.False(SQLiteHelper.CUDData("insert into Missing (a) values ('1')", db));
            Assert.Empty(SQLiteHelper.QueryData("select missing_column from Tokens", db).Columns);
        }

        [Fact]
        public void ExecuteSqlReturnsNewIdsAndChangedRows()
        {
            SQLiteHelper.CreateMail_Table(db);
            string insert = "insert into Mail_Info (title, state) values (@title, @state); select last_insert_rowid()";
            // With the trailing select, ExecuteSql returns the new id, 1 then 2 in a fresh file;
            // the update below has none, so it returns the changed-row count, 2 here, and 0 when
            // the statement fails.
            Assert.Equal(1, SQLiteHelper.ExecuteSql(insert, new List<SQLiteParameter> { new SQLiteParameter("@title", "a"), new SQLiteParameter("@state", "0") }, db));
            Assert.Equal(2, SQLiteHelper.ExecuteSql(insert, new List<SQLiteParameter> { new SQLiteParameter("@title", "b"), new SQLiteParameter("@state", "0") }, db));
            Assert.Equal(2, SQLiteHelper.ExecuteSql("update Mail_Info set state = @state", new List<SQLiteParameter> { new SQLiteParameter("@state", "1") }, db));
            Assert.Equal(0, SQLiteHelper.ExecuteSql("update Missing set state = '1'", new List<SQLiteParameter>(), db));
        }

        [Fact]
        public void QueryTranCommitsAllAndQueryTranNewReturnsIds()
        {
            SQLiteHelper.CreateDpFenZu_Table(db);
            Assert.True(SQLiteHelper.QueryTran(new List<string> { "insert into Dp_Group (FenZu_Name) values ('a')", "insert into Dp_Group (FenZu_Name) values ('b')" }, db));
            List<int> ids = new List<int>();
            // Ids come back in statement order; a and b already took 1 and 2, so c and d get 3 and
            // 4.
            Assert.True(SQLiteHelper.QueryTran_new(new List<string> { "insert into Dp_Group (FenZu_Name) values ('c'); select last_insert_rowid()", "insert into Dp_Group (FenZu_Name) values ('d'); select last_insert_rowid()" }, db, ref ids));
            Assert.Equal(new[] { 3, 4 }, ids);
            Assert.Equal(new[] { "a", "b", "c", "d" }, Column(SQLiteHelper.QueryData("select FenZu_Name from Dp_Group order by id", db), "FenZu_Name"));
        }

        [Fact]
        public void QueryTranAndQueryTranNewKeepNoRowsWhenAStatementFails()
        {
            SQLiteHelper.CreateDpFenZu_Table(db);
            // The failing second statement undoes the first, so neither call keeps its insert and
            // Dp_Group stays empty.
            Assert.False(SQLiteHelper.QueryTran(new List<string> { "insert into Dp_Group (FenZu_Name) values ('a')", "insert into Missing (a) values ('b')" }, db));
            List<int> ids = new List<int>();
            Assert.False(SQLiteHelper.QueryTran_new(new List<string> { "insert into Dp_Group (FenZu_Name) values ('c'); select last_insert_rowid()", "insert into Missing (a) values ('d')" }, db, ref ids));
            Assert.Empty(SQLiteHelper.QueryData("select * from Dp_Group", db).Rows);
            // An empty statement list counts as success.
            Assert.True(SQLiteHelper.QueryTran(new List<string>(), db));
        }

        [Fact]
        public void ColumnTopUpsAddMissingColumnsAndKeepRows()
        {
            // Dp_Info is made by hand with three columns and one row, so the top-up has to extend
            // an existing table.
            SQLiteHelper.CUDData("create table Dp_Info (id INTEGER PRIMARY KEY AUTOINCREMENT, Dp_id NVARCHAR(500), NewToken NVARCHAR(500))", db);
            SQLiteHelper.CUDData("insert into Dp_Info (Dp_id, NewToken) values ('d1', 't1')", db);
            SQLiteHelper.BuQi_SqliteZiduan_new_pl(db, "Dp_Info");
            List<string> columns = Columns("Dp_Info");
            // The three hand-made columns plus the 28 that BuQi_SqliteZiduan_new_pl adds; the
            // count would change if it added any already present.
            Assert.Equal(3 + 28, columns.Count);
            Assert.Contains("NewToken3", columns);
            Assert.Contains("ref_NewToken16", columns);
            Assert.Equal(new[] { "t1" }, Column(SQLiteHelper.QueryData("select NewToken from Dp_Info", db), "NewToken"));

            SQLiteHelper.BuQi_SqliteZiduan_New(db, "Dp_Info", "a|b");
            SQLiteHelper.BuQi_SqliteZiduan_New(db, "Dp_Info", "");
            SQLiteHelper.BuQi_SqliteZiduan_new(db, "Dp_Info", "c");
            // Pipe-separated names are added in order, the empty string adds nothing and the
            // lower-case variant adds one name, so exactly a, b, c follow the first 31 columns.
            Assert.Equal(new[] { "a", "b", "c" }, Columns("Dp_Info").Skip(3 + 28));
        }
    }
}
