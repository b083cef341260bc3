using System;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Collections.Generic;
using System.Linq;


namespace WeiDian.common
{
    public class SQLiteHelper
    {
        /// <summary>
        /// Full path of the dated goods file. CreatGoodDb writes it, and CreateDataBase and the
        /// parameterless CreateTable read it, so CreatGoodDb has to run before either of them.
        /// </summary>
        private static String dataBaseName = "";
        /// <summary>
        /// File name without folder or extension, shaped like yyyy-MM-dd_商品数据. It changes only when
        /// CreatGoodDb runs.
        /// </summary>
        private static String dataName = "";
        /// <summary>
        /// Key applied by CUDData and QueryData through SetPassword before Open. It is empty, which
        /// System.Data.SQLite takes as no key, because the other methods open without one and
        /// every method must open every file alike.
        /// </summary>
        private static String key_mima = "";
         /// <summary>
        /// 创建数据库
        /// </summary>
        public static void CreateDataBase()
        {
          
            // Any exception from the existence check, file creation or table creation is discarded
            // here, so the caller cannot tell whether the file was made.
            try
            {
                // An existing file is left untouched and CreateTable is not run again. A file that
                // exists without a goods table therefore stays without one.
                if (!File.Exists(dataBaseName))
                {
                    // CreateFile makes an empty database. CreateTable then reopens it through
                    // dataBaseName to add the goods table.
                    SQLiteConnection.CreateFile(dataBaseName);
                    CreateTable();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 创建分组数据库
        /// </summary>
        public static void CreateDpFenZu_Table(string Db_Name)
        {
            // The connection is built before the try so that the catch can close it. SQLite
            // creates the file at Open if it does not exist yet.
            SQLiteConnection conn = new SQLiteConnection("data source=" + Db_Name);
            try
            {
                // The statement has no IF NOT EXISTS. When Dp_Group already exists,
                // ExecuteNonQuery throws, the catch closes the connection and nothing changes, so
                // repeated calls end quietly.
                conn.Open();

                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE Dp_Group");

                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");

                sb.Append("FenZu_Name NVARCHAR(500),");//分组名称

                // The last column has no trailing comma, so the closing parenthesis completes the
                // statement. A column added after save_time needs a comma put back on this line.
                sb.Append("save_time NVARCHAR(500)");//保存时间


                sb.Append(")");

                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn);

                cmd.ExecuteNonQuery();

                conn.Close();
                conn.Dispose();
                cmd.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
            }
        }

        public static void CreatGoodDb()
        {
            // The name depends only on the calendar date, so every call made on the same day
            // produces the same file name, and CreateDataBase finds the existing file.
            dataName = System.DateTime.Now.ToString("yyyy-MM-dd") + "_商品数据";
            // The folder is resolved against the process's current working directory. The trailing
            // backslash lets the file name be appended directly.
            string path = System.IO.Directory.GetCurrentDirectory() + "\\goods\\" ;
            try
            {
                // CreateDirectory does nothing when the folder already exists, so this is safe to
                // repeat on later calls.
                Directory.CreateDirectory(path);
                dataBaseName = path + dataName + ".db";
                // dataBaseName must be assigned before this call, because CreateDataBase and
                // CreateTable read it.
                CreateDataBase();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the Dp_Info table with numbered token and refresh-token column pairs. NewToken3
        /// through NewToken16 and their ref_ partners match the list in BuQi_SqliteZiduan_new_pl,
        /// so a table created here needs no fill-in. NewToken and ref_NewToken are not in that
        /// list.
        /// </summary>
        public static void CreateDp_Table(string Db_Name)
        {
            SQLiteConnection conn = new SQLiteConnection("data source=" + Db_Name);
            try
            {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE Dp_Info");

                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");//自增长id

               
                sb.Append("Dp_id NVARCHAR(500),");//店铺id

                sb.Append("Dp_no NVARCHAR(500),");//店铺号

                // A row inserted without ShouQuan_state stores the text '0', not a number.
                sb.Append("ShouQuan_state NVARCHAR(10) default('0'),");//授权状态

                sb.Append("access_token NVARCHAR(500),");//access_token

                sb.Append("code NVARCHAR(500),");//code

                sb.Append("expire NVARCHAR(500),");//expire

                sb.Append("refresh_token NVARCHAR(500),");//refresh_token

                sb.Append("ShouQuanGuoqi_time NVARCHAR(500),");//授权过期时间 

                sb.Append("save_time NVARCHAR(500),");//保存时间

                sb.Append("phone NVARCHAR(500),");//手机号

                sb.Append("NewToken NVARCHAR(500),");//新的token

                sb.Append("ref_NewToken NVARCHAR(500),");//NewToken对应的refresh_token

                sb.Append("NewToken3 NVARCHAR(500),");//新的token3

                sb.Append("ref_NewToken3 NVARCHAR(500),");//ref_NewToken3

                sb.Append("NewToken4 NVARCHAR(500),");//新的token4

                sb.Append("ref_NewToken4 NVARCHAR(500),");//ref_NewToken4

                sb.Append("NewToken5 NVARCHAR(500),");//新的token5

                sb.Append("ref_NewToken5 NVARCHAR(500),");//ref_NewToken5

                sb.Append("NewToken6 NVARCHAR(500),");//新的token6

                sb.Append("ref_NewToken6 NVARCHAR(500),");//ref_NewToken6

                sb.Append("NewToken7 NVARCHAR(500),");//新的token7

                sb.Append("ref_NewToken7 NVARCHAR(500),");//ref_NewToken7

                sb.Append("NewToken8 NVARCHAR(500),");//新的token8

                sb.Append("ref_NewToken8 NVARCHAR(500),");//ref_NewToken8


                sb.Append("NewToken9 NVARCHAR(500),");//新的token9

                sb.Append("ref_NewToken9 NVARCHAR(500),");//ref_NewToken9

                sb.Append("NewToken10 NVARCHAR(500),");//新的token10

                sb.Append("ref_NewToken10 NVARCHAR(500),");//ref_NewToken10

                sb.Append("NewToken11 NVARCHAR(500),");//新的token11

                sb.Append("ref_NewToken11 NVARCHAR(500),");//ref_NewToken11

                sb.Append("NewToken12 NVARCHAR(500),");//新的token12

                sb.Append("ref_NewToken12 NVARCHAR(500),");//ref_NewToken12

                sb.Append("NewToken13 NVARCHAR(500),");//新的token13

                sb.Append("ref_NewToken13 NVARCHAR(500),");//ref_NewToken13

                sb.Append("NewToken14 NVARCHAR(500),");//新的token14

                sb.Append("ref_NewToken14 NVARCHAR(500),");//ref_NewToken14

                sb.Append("NewToken15 NVARCHAR(500),");//新的token15

                sb.Append("ref_NewToken15 NVARCHAR(500),");//ref_NewToken15

                sb.Append("NewToken16 NVARCHAR(500),");//新的token16

                sb.Append("ref_NewToken16 NVARCHAR(500),");//ref_NewToken16
                // cookie closes the column list, so it is the one entry without a trailing comma.
                sb.Append("cookie NVARCHAR(500)");//cookie

                sb.Append(")");

                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn);

                cmd.ExecuteNonQuery();
                cmd.Dispose();

                conn.Close();
                conn.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
            }
            
        }
        /// <summary>
        /// 创建表格
        /// </summary>
        public static void CreateTable()
        {
            // Reads the static dataBaseName rather than taking a path, so it targets whatever file
            // CreatGoodDb chose last.
            SQLiteConnection conn = new SQLiteConnection("data source=" + dataBaseName);
            try
            {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE goods");

                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");//自增长id

                sb.Append("goods_id NVARCHAR(500),");//商品Id

                sb.Append("goods_no NVARCHAR(500),");//商品编号

                // Both issue_state and issue_result default to the text '0' for rows that leave
                // them out.
                sb.Append("issue_state NVARCHAR(10) default('0'),");//发布状态

                sb.Append("issue_result NVARCHAR(500) default('0'),");//发布结果(判断商品是否商品创建成功)

                sb.Append("goods_titile NVARCHAR(200),");//商品标题

                sb.Append("goods_tellof TEXT,");//商品描述

                sb.Append("goods_h_no NVARCHAR(500),");//货号(副标题)

                sb.Append("goods_price NVARCHAR(500),");//商品价格

                sb.Append("goods_old_price NVARCHAR(500),");//商品原价

                

                sb.Append("goods_colour TEXT,");//商品颜色

                sb.Append("goods_size TEXT,");//商品尺寸

                sb.Append("goods_sku TEXT,");//商品sku

                sb.Append("goods_property NVARCHAR(500),");//商品属性

                sb.Append("goods_master_map TEXT,");//商品主图

                sb.Append("goods_sku_map TEXT,");//商品sku图



                sb.Append("goods_Mmaptype NVARCHAR(500),");//商品mmap

                sb.Append("goods_detailed_map TEXT,");//商品详细图片

                sb.Append("goods_recommended_map TEXT,");//商品搭配图片

                sb.Append("goods_dress_map TEXT,");//商品穿着图片

                sb.Append("goods_total_map TEXT,");//商品图片总汇


                sb.Append("goods_xijie_map TEXT,");//详情图标


                sb.Append("goods_chima_map TEXT,");//尺码图

                sb.Append("goods_chima_shuoming NVARCHAR(300),");//尺码图说明

                sb.Append("goods_chima_biao TEXT,");//尺码表

                sb.Append("goods_shichang_price NVARCHAR(500),");//市场价格

                sb.Append("goods_fenlei_id NVARCHAR(200),");//商品分类id

                sb.Append("goods_fenlei_name NVARCHAR(200),");//商品分类名称

                sb.Append("dianpu_fenlei_id TEXT,");//店铺商品分类id

                sb.Append("old_goods_url TEXT,");//原来的商品链接

                sb.Append("yunfei_moban_id NVARCHAR(500),");//邮费模板id

                sb.Append("yunfei_moban_name NVARCHAR(200),");//邮费模板名称


                sb.Append("zhekou_type NVARCHAR(500),");//折扣类型

                sb.Append("zhekou_xinxi NVARCHAR(200),");//折扣信息

                sb.Append("guige_number NVARCHAR(500),");//规格数量

                sb.Append("guige1_id NVARCHAR(500),");//规格1_id

                sb.Append("guige2_id NVARCHAR(500),");//规格2_id

                sb.Append("guige3_id NVARCHAR(500),");//规格3_id

                sb.Append("guige1 NVARCHAR(500),");//规格1

                sb.Append("guige2 NVARCHAR(500),");//规格2

                sb.Append("guige3 NVARCHAR(500),");//规格3


                sb.Append("tuangou_renShu NVARCHAR(500),");//团购人数


                sb.Append("goods_type NVARCHAR(500),");//商品类型


                sb.Append("chushou_type NVARCHAR(500),");//出售类型


                sb.Append("dingshi_xiaoshou_time NVARCHAR(500),");//定时销售日期

               
                sb.Append("fahuo_time NVARCHAR(500),");//发货时间

                sb.Append("qitian_tuihuo NVARCHAR(500),");//七天退货

                sb.Append("jiayi_peishi NVARCHAR(500),");//假一赔十

                sb.Append("pinpai_id NVARCHAR(500),");//品牌Id

                sb.Append("yanchi_fahuo NVARCHAR(500),");//延迟发货


                sb.Append("yanchi_fahuo_time NVARCHAR(500),");//延迟发货时间

                sb.Append("jiankucun_type NVARCHAR(500),");//剪库存类型

                sb.Append("qujianjia_type NVARCHAR(500),");//去尖价类型


                sb.Append("data_type NVARCHAR(500),");//数据类型

                sb.Append("total_kucun NVARCHAR(500),");//总库存

                sb.Append("save_time NVARCHAR(500),");//保存时间


                sb.Append("fu_title NVARCHAR(500),");//副标题

                sb.Append("is_erShou NVARCHAR(100),");//是否是二手商品


                // old_goods_id appears only in this variant of the goods table. Files built
                // through CreateTable(string) lack it until a fill-in method adds it.
                sb.Append("old_goods_id NVARCHAR(500),");//原来的商品id
                // zhuaQu_state is the last column, so it has no trailing comma before the closing
                // parenthesis.
                sb.Append("zhuaQu_state NVARCHAR(100)");//抓取状态



                sb.Append(")");

                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn);

                cmd.ExecuteNonQuery();
                cmd.Dispose();

                conn.Close();
                conn.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// 创建Token表格
        /// </summary>
        public static void CreateToken_Table(string Db_Name)
        {
            // Creates Tokens with the same pattern as the other creators. An existing table makes
            // Execute throw, which the catch absorbs.
            SQLiteConnection conn = new SQLiteConnection("data source=" + Db_Name);
            try
            {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE Tokens");

                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");//自增长id
                                

                sb.Append("phone NVARCHAR(500),");//手机号

                sb.Append("token NVARCHAR(500),");//token
                sb.Append("cookie NVARCHAR(500),");//cookie

                sb.Append("state NVARCHAR(500)");//state状态
               

                sb.Append(")");

                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn);

                cmd.ExecuteNonQuery();

                conn.Close();
                conn.Dispose();
                cmd.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// 创建商品表格
        /// </summary>
        public static void CreateTable(string db_name)
        {
            // Builds the same goods table at a caller-given path, minus old_goods_id. Column order
            // therefore differs from the parameterless overload after save_time.
            SQLiteConnection conn = new SQLiteConnection("data source=" + db_name);
            try
            {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE goods");

                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");//自增长id

                sb.Append("goods_id NVARCHAR(500),");//商品Id

                sb.Append("goods_no NVARCHAR(500),");//商品编号

                sb.Append("issue_state NVARCHAR(10) default('0'),");//发布状态

                sb.Append("issue_result NVARCHAR(500) default('0'),");//发布结果(判断商品是否商品创建成功)

                sb.Append("goods_titile NVARCHAR(200),");//商品标题

                sb.Append("goods_tellof TEXT,");//商品描述

                sb.Append("goods_h_no NVARCHAR(500),");//货号(副标题)

                sb.Append("goods_price NVARCHAR(500),");//商品价格

                sb.Append("goods_old_price NVARCHAR(500),");//商品原价



                sb.Append("goods_colour TEXT,");//商品颜色

                sb.Append("goods_size TEXT,");//商品尺寸

                sb.Append("goods_sku TEXT,");//商品sku

                sb.Append("goods_property NVARCHAR(500),");//商品属性

                sb.Append("goods_master_map TEXT,");//商品主图

                sb.Append("goods_sku_map TEXT,");//商品sku图



                sb.Append("goods_Mmaptype NVARCHAR(500),");//商品mmap

                sb.Append("goods_detailed_map TEXT,");//商品详细图片

                sb.Append("goods_recommended_map TEXT,");//商品搭配图片

                sb.Append("goods_dress_map TEXT,");//商品穿着图片

                sb.Append("goods_total_map TEXT,");//商品图片总汇


                sb.Append("goods_xijie_map TEXT,");//详情图标


                sb.Append("goods_chima_map TEXT,");//尺码图

                sb.Append("goods_chima_shuoming NVARCHAR(300),");//尺码图说明

                sb.Append("goods_chima_biao TEXT,");//尺码表

                sb.Append("goods_shichang_price NVARCHAR(500),");//市场价格

                sb.Append("goods_fenlei_id NVARCHAR(200),");//商品分类id

                sb.Append("goods_fenlei_name NVARCHAR(200),");//商品分类名称

                sb.Append("dianpu_fenlei_id TEXT,");//店铺商品分类id

                sb.Append("old_goods_url TEXT,");//原来的商品链接

                sb.Append("yunfei_moban_id NVARCHAR(500),");//邮费模板id

                sb.Append("yunfei_moban_name NVARCHAR(200),");//邮费模板名称


                sb.Append("zhekou_type NVARCHAR(500),");//折扣类型

                sb.Append("zhekou_xinxi NVARCHAR(200),");//折扣信息

                sb.Append("guige_number NVARCHAR(500),");//规格数量

                sb.Append("guige1_id NVARCHAR(500),");//规格1_id

                sb.Append("guige2_id NVARCHAR(500),");//规格2_id

                sb.Append("guige3_id NVARCHAR(500),");//规格3_id

                sb.Append("guige1 NVARCHAR(500),");//规格1

                sb.Append("guige2 NVARCHAR(500),");//规格2

                sb.Append("guige3 NVARCHAR(500),");//规格3


                sb.Append("tuangou_renShu NVARCHAR(500),");//团购人数


                sb.Append("goods_type NVARCHAR(500),");//商品类型


                sb.Append("chushou_type NVARCHAR(500),");//出售类型


                sb.Append("dingshi_xiaoshou_time NVARCHAR(500),");//定时销售日期



                sb.Append("fahuo_time NVARCHAR(500),");//发货时间

                sb.Append("qitian_tuihuo NVARCHAR(500),");//七天退货

                sb.Append("jiayi_peishi NVARCHAR(500),");//假一赔十

                sb.Append("pinpai_id NVARCHAR(500),");//品牌Id

                sb.Append("yanchi_fahuo NVARCHAR(500),");//延迟发货


                sb.Append("yanchi_fahuo_time NVARCHAR(500),");//延迟发货时间

                sb.Append("jiankucun_type NVARCHAR(500),");//剪库存类型

                sb.Append("qujianjia_type NVARCHAR(500),");//去尖价类型


                sb.Append("data_type NVARCHAR(500),");//数据类型

                sb.Append("total_kucun NVARCHAR(500),");//总库存

                sb.Append("save_time NVARCHAR(500),");//保存时间


                sb.Append("fu_title NVARCHAR(500),");//副标题

                sb.Append("is_erShou NVARCHAR(100),");//是否是二手商品

                sb.Append("zhuaQu_state NVARCHAR(100)");//抓取状态



                sb.Append(")");

                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn);

                cmd.ExecuteNonQuery();
                cmd.Dispose();

                conn.Close();
                conn.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
        /// 创建邮箱库
        /// </summary>
        public static void CreateMail_Table(string Db_Name)
        {
            // Creates Mail_Info in the given file. A second call on the same file ends in the
            // catch without changes.
            SQLiteConnection conn = new SQLiteConnection("data source=" + Db_Name);
            try
            {
                conn.Open();

                StringBuilder sb = new StringBuilder();

                sb.Append("CREATE TABLE Mail_Info");

                sb.Append("(id INTEGER PRIMARY KEY AUTOINCREMENT,");//自增长id

                sb.Append("title NVARCHAR(500),");//标题

                sb.Append("xuhao NVARCHAR(500),");//序号



                sb.Append("save_time NVARCHAR(500),");//保存时间
                sb.Append("state NVARCHAR(500)");//state状态


                sb.Append(")");

                SQLiteCommand cmd = new SQLiteCommand(sb.ToString(), conn);

                cmd.ExecuteNonQuery();

                cmd.Dispose();
                conn.Close();
                conn.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
            }
        }
        /// <summary>
      
        /// 新增、修改、删除数据
      
        /// </summary>
       
        /// <param name="sql">Sql语句</param>
      
        /// <returns></returns>
       
        public static bool CUDData(string sql, string database_Name)
        {
            
            // The result is true only when ExecuteNonQuery reports at least one changed row. An
            // UPDATE that matches nothing returns false, exactly as a failed statement does.
            bool isSuc = false;
            
            SQLiteConnection con = new SQLiteConnection("Data Source=" + database_Name);
            
            try
            {
                // SetPassword must come before Open, because the key is applied when the
                // connection opens.
                con.SetPassword(key_mima);

                con.Open();
                
                SQLiteCommand cmd = new SQLiteCommand(sql, con);

                int resultInt = cmd.ExecuteNonQuery();

                // A DELETE that removes three rows gives resultInt 3 and returns true. One that
                // removes none gives 0 and returns false.
                if (resultInt > 0)
                {
                   
                    isSuc = true;
                }
                con.Close();
                con.Dispose();
                cmd.Dispose();
            }
            catch (Exception)
            {
                // On any exception isSuc keeps its false value and only the connection is cleaned
                // up.
                con.Close();
                con.Dispose();
            }
           
            return isSuc;
        }


        /// <summary>
        /// 事物处理
        /// </summary>
        /// <param name="queryList">数据库语句</param>
        /// <returns>true/false</returns>
        public static Boolean QueryTran(List<string> queryList, string database_Name)
        {
            // Open and BeginTransaction run before the try. An exception from either reaches the
            // caller instead of turning into false.
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + database_Name);
            conn.Open();
            SQLiteCommand cmd = conn.CreateCommand();
            SQLiteTransaction tran = conn.BeginTransaction();
            Boolean result = false;
            try
            {
                // Every statement runs on one command inside one transaction. An empty list
                // commits nothing and still returns true.
                foreach (string item in queryList)
                {
                    cmd.CommandText = item;
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
                result = true;
            }
            catch
            {
                // Rollback undoes every statement of the list that ran before the failing one.
                tran.Rollback();
                result = false;
            }
            finally
            {
                // The finally runs on both the commit and rollback paths, so the connection is
                // always released.
                cmd.Dispose();
                conn.Close();
                conn.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 新增、修改、删除返回影响行数
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="para"></param>
        /// <param name="database_name"></param>
        /// <returns></returns>
        public static int ExecuteSql(string SQLString, List<SQLiteParameter> para, string database_name)
        {
            // Returns the new id for statements containing insert, or the affected row count
            // otherwise. It returns 0 when a SQLiteException occurs.
            string connectionString = "Data Source=" + database_name;
            int result = 0;
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand command = new SQLiteCommand(SQLString, connection))
                {
                    try
                    {
                        connection.Open();

                        // Parameters are added in list order. A null list throws a
                        // NullReferenceException, which the SQLiteException catch does not handle,
                        // so it leaves the method; the using blocks still dispose the command and
                        // connection.
                        foreach (SQLiteParameter Parameter in para)
                        {
                            command.Parameters.Add(Parameter);
                        }
                        // The match ignores case, so INSERT and insert alike return the new id.
                        // Any statement containing the text insert anywhere, even inside a value,
                        // takes the ExecuteScalar branch.
                        if (SQLString.IndexOf("insert", StringComparison.OrdinalIgnoreCase) != -1)
                            result = Convert.ToInt32(command.ExecuteScalar());//返回添加记录ID
                        else
                            result = command.ExecuteNonQuery();//返回影响行数
                        // ExecuteScalar returns the first column of the first row. A plain INSERT
                        // returns no row, so Convert.ToInt32(null) gives 0. The statement itself
                        // has to select the id for a real value to come back.
                        connection.Close();
                        connection.Dispose();
                    }
                    catch (System.Data.SQLite.SQLiteException)
                    {
                        connection.Close();
                        connection.Dispose();
                    }
                }
            }
            // A SQLite failure and a statement that changes no rows both give 0 here.
            return result;
        }

        /// <summary>
        /// 事物处理，返回新增记录ID
        /// </summary>
        /// <param name="queryList"></param>
        /// <param name="database_Name"></param>
        /// <param name="listid"></param>
        /// <returns></returns>
        public static bool QueryTran_new(List<string> queryList, string database_Name, ref List<int> listid)
        {
            // listid is only appended to, so the caller must pass a list that already exists. Ids
            // are added as each insert runs, in statement order.
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + database_Name);
            SQLiteCommand cmd = conn.CreateCommand();
            conn.Open();
            SQLiteTransaction tran = conn.BeginTransaction();
            Boolean result = false;
            try
            {
                foreach (string item in queryList)
                {
                    cmd.CommandText = item;


                    // The same case-insensitive substring rule as ExecuteSql applies. Each matching
                    // statement must yield the new id as its first scalar.
                    if (item.IndexOf("insert", StringComparison.OrdinalIgnoreCase) != -1)
                    {

                        // An id larger than int.MaxValue makes Convert.ToInt32 throw
                        // OverflowException. The catch-all below then rolls back the whole list.
                        listid.Add(Convert.ToInt32(cmd.ExecuteScalar()));//返回添加记录ID                           

                    }
                    else
                    {
                        cmd.ExecuteNonQuery();
                    }
                }
                // After a rollback, listid still holds the ids added before the failure, even
                // though those rows are gone.
                tran.Commit();
                result = true;
            }
            catch
            {
                tran.Rollback();
                result = false;
            }
            finally
            {
                cmd.Dispose();
                conn.Close();
                conn.Dispose();
            }
            return result;
        }

        /// <summary>
        /// 语句查询（返回DataTable）
        /// </summary>
        /// <param name="sql">Sql语句</param>
        /// <returns></returns>
        public static System.Data.DataTable QueryData(string sql, string database_Name)
        {
            // Any failure yields an empty DataTable. Callers cannot tell an error from a query
            // that returned no rows.
            SQLiteConnection conn = new SQLiteConnection("Data Source=" + database_Name);
            DataTable dt = new DataTable();
            try
            {
                // The key is set before Open for the same reason as in CUDData, so both methods
                // open files the same way.
                conn.SetPassword(key_mima);
                conn.Open();
                SQLiteCommand cmd = new SQLiteCommand(sql, conn);
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                adapter.Fill(dt);
                cmd.Dispose();
                conn.Close();
                conn.Dispose();
            }
            catch (Exception)
            {
                conn.Close();
                conn.Dispose();
                
            }

            return dt;
        }

        /// <summary>
        /// 表名、字段名加引号
        /// </summary>
        private static string QuoteName(string name)
        {
            // Wraps the name in double quotes and doubles any quote inside it. For example, my"tab
            // becomes "my""tab". Null is treated as an empty name.
            return "\"" + (name ?? "").Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// 不动数据去补齐sqlite表的字段
        /// </summary>
        /// <param name="database_Name"></param>
        /// <param name="table_name"></param>
        public static void BuQi_SqliteZiduan_new_pl(string database_Name, string table_name)
        {
            try
            {
                // These are the token columns older Dp_Info tables may lack. The list matches the
                // pairs created in CreateDp_Table.
                string[] add_ziduan = new string[] { "NewToken3", "ref_NewToken3", "NewToken4", "ref_NewToken4",

                                                  "NewToken5", "ref_NewToken5","NewToken6","ref_NewToken6",
                                                  "NewToken7","ref_NewToken7","NewToken8", "ref_NewToken8",
                                                  "NewToken9", "ref_NewToken9", "NewToken10", "ref_NewToken10",

                                                  "NewToken11", "ref_NewToken11", "NewToken12", "ref_NewToken12",

                                                   "NewToken13","ref_NewToken13","NewToken14","ref_NewToken14",
                                                  "NewToken15","ref_NewToken15","NewToken16","ref_NewToken16" };

                List<string> list_ziduan = new List<string>();

                //获取列名
                string sql = "PRAGMA table_info(" + QuoteName(table_name) + ")";
                DataTable dt = QueryData(sql, database_Name);
                if (dt.Rows.Count > 0)//列名查询成功了
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        list_ziduan.Add(dt.Rows[i]["name"].ToString());
                    }

                    for (int k = 0; k < add_ziduan.Length; k++)
                    {
                        // Contains compares names case-sensitively, but SQLite column names are
                        // not. A column differing only in case is seen as missing, so ALTER TABLE
                        // fails inside CUDData and returns false.
                        if (!list_ziduan.Contains(add_ziduan[k]))
                        {
                            //补充字段 
                            Add_ziduan(table_name, add_ziduan[k], database_Name);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 新建表字段
        /// </summary>
        /// <param name="table_name"></param>
        /// <param name="add_name"></param>
        /// <param name="db_name"></param>
        public static void Add_ziduan(string table_name, string add_name, string db_name)
        {
            // Add_ziduan("Dp_Info", "NewToken3", db) runs ALTER TABLE "Dp_Info"  ADD  "NewToken3"
            // NVARCHAR(500). Existing rows get NULL in the new column.
            string sql_t = "ALTER TABLE " + QuoteName(table_name) + "  ADD  " + QuoteName(add_name) + "  NVARCHAR(500)";

            // The CUDData result is discarded, so a failed ALTER goes unnoticed by the caller.
            CUDData(sql_t, db_name);
        }

        /// <summary>
        /// sql数据库补齐字段
        /// </summary>
        /// <param name="database_Name"></param>
        /// <param name="table_name"></param>
        /// <param name="add_ziduan"></param>
        public static void BuQi_SqliteZiduan_New(string database_Name, string table_name, string add_ziduan)
        {
            // Accepts one column name, or several joined by a vertical bar. It adds only the names
            // the table does not already have.
            List<string> list_name = new List<string>();
            //获取列名
            string sql = "";

            try
            {
                //获取字段
                sql = "PRAGMA table_info(" + QuoteName(table_name) + ")";
                DataTable dt = QueryData(sql, database_Name);
                if (dt.Rows.Count > 0)//列名查询成功了
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        list_name.Add(dt.Rows[i]["name"].ToString());
                        
                    }

                    //字段处理
                    if (!string.IsNullOrEmpty(add_ziduan) && list_name.Count>0)
                    {
                        //判断是否有多个字段要补充
                        if (add_ziduan.Contains("|"))
                        {
                            // "old_goods_id|zhuaQu_state" splits into two names, and each is
                            // checked against the current columns on its own.
                            List<string> list_ziduan = add_ziduan.Split('|').ToList();

                            // list_name is not updated after an add. With "a|a", the first entry
                            // is added and the second attempt fails inside CUDData.
                            for (int i = 0; i < list_ziduan.Count; i++)
                            {
                                if (!list_name.Contains(list_ziduan[i]))
                                {
                                    //补充字段 
                                    Add_ziduan(table_name, list_ziduan[i], database_Name);
                                }

                            }
                        }
                        else
                        {

                            // Without a bar, the whole string is one column name.
                            if (!list_name.Contains(add_ziduan))
                            {
                                //补充字段 
                                Add_ziduan(table_name, add_ziduan, database_Name);
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 不动数据去补齐sqlite表的字段
        /// </summary>
        /// <param name="database_Name"></param>
        /// <param name="table_name"></param>
        public static void BuQi_SqliteZiduan_new(string database_Name, string table_name, string add_ziduan)
        {
            // Takes exactly one column name with no splitting. A bar in add_ziduan stays part of
            // the name, because QuoteName quotes it whole.
            try
            {
                List<string> list_ziduan = new List<string>();

                //获取列名
                string sql = "PRAGMA table_info(" + QuoteName(table_name) + ")";
                DataTable dt = QueryData(sql, database_Name);
                if (dt.Rows.Count > 0)//列名查询成功了
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        list_ziduan.Add(dt.Rows[i]["name"].ToString());
                    }

                    // The column is added only when it is missing, so repeating the call with the
                    // same name changes nothing.
                    if (!list_ziduan.Contains(add_ziduan))
                    {
                        //补充字段 
                        Add_ziduan(table_name, add_ziduan, database_Name);
                    }
                }
            }
            catch (Exception)
            {
            }


        }
    }
}
