using System;
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// 销售单据 
    /// </summary>
    public class SellDataReceive : SocketReceive
    {
        /// <summary>
        /// Both constructors must pass the same width array (17 entries). This one starts from
        /// received bytes; the other starts empty.
        /// </summary>
        public SellDataReceive(byte[] source)
            : base(source, new int[] { 50, 6, 10, 16, 16, 16, 16, 9, 16, 16, 16, 16, 16, 16, 64, 20, 9 })
        {
        }
        public SellDataReceive()
            : base(new int[] { 50, 6, 10, 16, 16, 16, 16, 9, 16, 16, 16, 16, 16, 16, 64, 20, 9 })
        {
        }


        /// <summary>
        /// 销售时间:corresponds to DbType.Date, SqlDbType.DateTime, OracleType.DateTime, MySqlDbType.DateTime
        ///</summary>
        [Category("数据段"), Description("销售时间")]
        public string SELLDATA_DATE
        {
            get
            {
                // The sale time is kept as raw text and is not parsed or validated.
                return GetValue(21);
            }
            set
            {
                SetValue(21, value);
            }
        }

        /// <summary>
        /// 内码:corresponds to DbType.Int64, SqlDbType.BigInt, OracleType.Number, MySqlDbType.Int64
        ///</summary>
        [Category("数据段"), Description("内码")]
        public int SELLDATA_ID
        {
            get
            {
                // A non-numeric slot throws FormatException, and a value outside the Int32 range,
                // above 2147483647, throws OverflowException.
                return string.IsNullOrEmpty(GetValue(22)) ? 0 : int.Parse(GetValue(22));
            }
            set
            {
                // Written with ToString, so the getter's int.Parse reads it back unchanged.
                SetValue(22, value.ToString());
            }
        }

        /// <summary>
        /// 小票编号:corresponds to DbType.AnsiString, SqlDbType.VarChar, OracleType.Cursor, MySqlDbType.VarChar, Size = 6
        /// </summary>
        [Category("数据段"), Description("小票编号")]
        public string TICKETCODE
        {
            get
            {
                return GetValue(6);
            }
            set
            {
                SetValue(6, value);
            }
        }

        /// <summary>
        /// 收银人员:corresponds to DbType.AnsiString, SqlDbType.VarChar, OracleType.Cursor, MySqlDbType.VarChar, Size = 10
        /// </summary>
        [Category("数据段"), Description("收银人员")]
        public string WORKERCODE
        {
            get
            {
                return GetValue(7);
            }
            set
            {
                SetValue(7, value);
            }
        }


        /// <summary>
        /// 商品编码:corresponds to DbType.AnsiString, SqlDbType.VarChar, OracleType.Cursor, MySqlDbType.VarChar, Size = 16, IsNullable
        ///</summary>
        [Category("数据段"), Description("商品编码")]
        public string COMMODITY_CODE
        {
            get
            {
                return GetValue(8);
            }
            set
            {
                SetValue(8, value);
            }
        }

        /// <summary>
        /// 销售数量:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float
        ///</summary>
        [Category("数据段"), Description("销售数量")]
        public double SELLCOUNT
        {
            get
            {
                // Both double.Parse here and ToString in the setter use the current culture, so
                // text written under one decimal separator may not parse under another.
                return string.IsNullOrEmpty(GetValue(9)) ? 0 : double.Parse(GetValue(9));
            }
            set
            {
                SetValue(9, value.ToString());
            }
        }

        /// <summary>
        /// 销售单价:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("销售单价")]
        public double SELLPRICE
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(10)) ? 0 : double.Parse(GetValue(10));
            }
            set
            {
                SetValue(10, value.ToString());
            }
        }

        /// <summary>
        /// 优惠金额:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float
        ///</summary>
        [Category("数据段"), Description("优惠金额")]
        public double OFFPRICE
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(11)) ? 0 : double.Parse(GetValue(11));
            }
            set
            {
                SetValue(11, value.ToString());
            }
        }

        /// <summary>
        /// 实收金额:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("实收金额")]
        public double FACTAMOUNT
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(12)) ? 0 : double.Parse(GetValue(12));
            }
            set
            {
                SetValue(12, value.ToString());
            }
        }

        /// <summary>
        /// 行号:corresponds to DbType.Int64, SqlDbType.BigInt, OracleType.Number, MySqlDbType.Int64
        /// </summary>
        [Category("数据段"), Description("行号")]
        public int LINENUM
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(13)) ? 0 : int.Parse(GetValue(13));
            }
            set
            {
                SetValue(13, value.ToString());
            }
        }

        /// <summary>
        /// 现金支付:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("现金支付")]
        public double CASH
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(14)) ? 0 : double.Parse(GetValue(14));
            }
            set
            {
                SetValue(14, value.ToString());
            }
        }

        /// <summary>
        /// 信用卡:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("信用卡")]
        public double CREDITCARD
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(15)) ? 0 : double.Parse(GetValue(15));
            }
            set
            {
                SetValue(15, value.ToString());
            }
        }

        /// <summary>
        /// 微信支付:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("微信支付")]
        public double TICKETBILL
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(16)) ? 0 : double.Parse(GetValue(16));
            }
            set
            {
                SetValue(16, value.ToString());
            }
        }

        /// <summary>
        /// 会员卡:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("会员卡")]
        public double VIPPERSON
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(17)) ? 0 : double.Parse(GetValue(17));
            }
            set
            {
                SetValue(17, value.ToString());
            }
        }


        /// <summary>
        /// 支付宝:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("支付宝")]
        public double OTHERPAY
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(18)) ? 0 : double.Parse(GetValue(18));
            }
            set
            {
                SetValue(18, value.ToString());
            }
        }

        /// <summary>
        /// 消费券:corresponds to DbType.Double, SqlDbType.Float, OracleType.Number, MySqlDbType.Float, IsNullable
        ///</summary>
        [Category("数据段"), Description("消费券")]
        public double COSTBILL
        {
            get
            {
                return string.IsNullOrEmpty(GetValue(19)) ? 0 : double.Parse(GetValue(19));
            }
            set
            {
                SetValue(19, value.ToString());
            }
        }

        /// <summary>
        /// 消费券号:corresponds to DbType.AnsiString, SqlDbType.VarChar, OracleType.Cursor, MySqlDbType.VarChar, Size = 20, IsNullable
        ///</summary>
        [Category("数据段"), Description("消费券号")]
        public string ORDERCODE
        {
            get
            {
                return GetValue(20);
            }
            set
            {
                SetValue(20, value);
            }
        }
    }
}
