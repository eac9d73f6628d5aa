/*
 * Outgoing counterpart to Transfer_SaleReceive that holds only the start and end dates at indices
 * 6 and 7. Its two-entry list equals the first two entries of the receive list.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class Transfer_SaleSend : SocketSend
    {
        public Transfer_SaleSend(byte[] source)
            : base(source, new[] { 20, 20 })
        {
        }

        public Transfer_SaleSend()
            : base(new[] { 20, 20 })
        {
        }

        #region 数据段

        /// <summary>
        /// 开始时间
        /// </summary>
        [Category("数据段")]
        [Description("开始时间")]
        public string STARTDATE
        {
            // Raw text; no date parsing or validation happens here.
            get { return GetValue(6); }
            set { SetValue(6, value); }
        }

        /// <summary>
        /// 结束时间
        /// </summary>  
        [Category("数据段")]
        [Description("结束时间")]
        public string ENDDATE
        {
            get { return GetValue(7); }
            set { SetValue(7, value); }
        }

        #endregion
    }
}
