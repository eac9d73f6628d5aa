/*
 * Typed view of a four-slot outgoing message on the SocketSend base that maps indices 6 to 9 to
 * two integers and two strings. Both constructors pass the same four-entry list, with or without
 * source bytes.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class ServerpartSend : SocketSend
    {
        public ServerpartSend(byte[] source)
            : base(source, new[] { 9, 9, 20, 50 })
        {
        }

        public ServerpartSend()
            : base(new[] { 9, 9, 20, 50 })
        {
        }

        #region 数据段

        /// <summary>
        /// 销售时间
        /// </summary>
        [Category("数据段")]
        [Description("销售时间")]
        public string SELLDATA_DATE
        {
            // The two strings sit at indices 8 and 9 and the two integers at 6 and 7, so
            // declaration order differs from index order.
            get { return GetValue(8); }
            set { SetValue(8, value); }
        }

        /// <summary>
        /// 小票编号
        /// </summary>
        [Category("数据段")]
        [Description("小票编号")]
        public string TICKETCODE
        {
            get { return GetValue(9); }
            set { SetValue(9, value); }
        }

        /// <summary>
        /// 内码
        /// </summary>
        [Category("数据段")]
        [Description("内码")]
        public int SELLDATA_ID
        {
            // Null or empty text reads as 0; other text must parse as an Int32, or int.Parse
            // throws.
            get { return string.IsNullOrEmpty(GetValue(6)) ? 0 : int.Parse(GetValue(6)); }
            set { SetValue(6, value.ToString()); }
        }

        /// <summary>
        /// 行号
        /// </summary>
        [Category("数据段")]
        [Description("行号")]
        public int LINENUM
        {
            get { return string.IsNullOrEmpty(GetValue(7)) ? 0 : int.Parse(GetValue(7)); }
            set { SetValue(7, value.ToString()); }
        }

         
        #endregion
    }
}
