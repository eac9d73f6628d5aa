/*
 * Describes one sales audit record as a SocketSend subclass. Both constructors pass the widths 9,
 * 9, 20 and 50 to the base, one of them together with received bytes. The four properties read and
 * write base values by index, 6 through 9, and the two integer fields are converted with int.Parse
 * and ToString.
 */
using System;
using System.ComponentModel;


namespace SocketTransfer.SDK
{
    /// <summary>
    /// 销售审计信息
    /// </summary>
    public class SellDataSend : SocketSend
    {
        /// <summary>
        /// Passes source to the base together with the same widths the parameterless constructor
        /// uses.
        /// </summary>
        public SellDataSend(byte[] source)
            : base(source, new int[] { 9, 9, 20, 50 })
        {
        }
        public SellDataSend()
            : base(new int[] { 9, 9, 20, 50 })
        {
        }
        /// <summary>
        /// 销售时间:corresponds to DbType.Date, SqlDbType.DateTime, OracleType.DateTime, MySqlDbType.DateTime, Size = 9
        ///</summary>
        [Category("数据段"), Description("销售时间")]
        public string SELLDATA_DATE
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
        /// 小票编号:corresponds to DbType.AnsiString, SqlDbType.VarChar, OracleType.Cursor, MySqlDbType.VarChar, Size = 20
        ///</summary>
        [Category("数据段"), Description("小票编号")]
        public string TICKETCODE
        {
            get
            {
                return GetValue(9);
            }
            set
            {
                SetValue(9, value);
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
                // An empty value reads as 0; any other text must parse as an int, or the getter
                // throws.
                return string.IsNullOrEmpty(GetValue(6)) ? 0 : int.Parse(GetValue(6));
            }
            set
            {
                SetValue(6, value.ToString());
            }
        }

        /// <summary>
        /// 行号:corresponds to DbType.Int64, SqlDbType.BigInt, OracleType.Number, MySqlDbType.Int64
        ///</summary>
        [Category("数据段"), Description("行号")]
        public int LINENUM
        {
            get
            {
                // Same conversion as SELLDATA_ID: empty reads as 0, anything else goes through
                // int.Parse.
                return string.IsNullOrEmpty(GetValue(7)) ? 0 : int.Parse(GetValue(7));
            }
            set
            {
                SetValue(7, value.ToString());
            }
        }
    }
}
