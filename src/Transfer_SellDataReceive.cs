/*
 * Receive-side message that combines a sale header with five string groups. Indices 6 to 8 are
 * strings, 9 to 11 are doubles and 12 to 16 are the groups, eleven slots for the eleven-entry list
 * given to SocketReceive. The first six entries equal Transfer_SellDataSend's list, and that class
 * uses the same indices 6 to 11, so the header fields line up between the two.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class Transfer_SellDataReceive : SocketReceive
    {
        /// <summary>
        /// Both constructors must pass this same list so that bytes read in and messages built from
        /// scratch use the same indices.
        /// </summary>
        public Transfer_SellDataReceive(byte[] source)
            : base(source, new[] { 20, 50, 10, 16, 16, 16, 4000, 4000, 4000, 4000, 4000 })
        {
        }

        public Transfer_SellDataReceive()
            : base(new[] { 20, 50, 10, 16, 16, 16, 4000, 4000, 4000, 4000, 4000 })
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
            get { return GetValue(6); }
            set { SetValue(6, value); }
        }

        /// <summary>
        /// 单据编号
        /// </summary>
        [Category("数据段")]
        [Description("单据编号")]
        public string TICKETCODE
        {
            get { return GetValue(7); }
            set { SetValue(7, value); }
        }


        /// <summary>
        /// 员工编号
        /// </summary>
        [Category("数据段")]
        [Description("员工编号")]
        public string WORKERCODE
        {
            get { return GetValue(8); }
            set { SetValue(8, value); }
        }

        /// <summary>
        /// 合计销量
        /// </summary>
        [Category("数据段")]
        [Description("合计销量")]
        public double SELLCOUNT
        {
            // Null or empty reads as 0.0; otherwise double.Parse under the current culture, which
            // throws FormatException on unreadable text. The setter formats with that culture, so
            // 2.5 round-trips only when both ends share a decimal separator.
            get { return string.IsNullOrEmpty(GetValue(9)) ? 0.0 : double.Parse(GetValue(9)); }
            set { SetValue(9, value.ToString()); }
        }

        /// <summary>
        /// 合计优惠
        /// </summary>
        [Category("数据段")]
        [Description("合计优惠")]
        public double OFFPRICE
        {
            get { return string.IsNullOrEmpty(GetValue(10)) ? 0.0 : double.Parse(GetValue(10)); }
            set { SetValue(10, value.ToString()); }
        }


        /// <summary>
        /// 合计金额
        /// </summary>
        [Category("数据段")]
        [Description("合计金额")]
        public double FACTAMOUNT
        {
            // Each total is its own slot; nothing here recomputes it from the groups or from
            // SELLCOUNT and OFFPRICE.
            get { return string.IsNullOrEmpty(GetValue(11)) ? 0.0 : double.Parse(GetValue(11)); }
            set { SetValue(11, value.ToString()); }
        }


        /// <summary>
        /// 第一组数据
        /// </summary>
        [Category("数据段")]
        [Description("第一组数据")]
        public string TRANSFER_FIRSTDATAS
        {
            // Groups start at index 12, so group n sits at 11 + n and the fifth ends the layout at
            // 16.
            get { return GetValue(12); }
            set { SetValue(12, value); }
        }

        /// <summary>
        /// 第二组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第二组数据")]
        public string TRANSFER_SECONDDATAS
        {
            get { return GetValue(13); }
            set { SetValue(13, value); }
        }

        /// <summary>
        /// 第三组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第三组数据")]
        public string TRANSFER_THIRDDATAS
        {
            get { return GetValue(14); }
            set { SetValue(14, value); }
        }

        /// <summary>
        /// 第四组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第四组数据")]
        public string TRANSFER_FORTHDATAS
        {
            get { return GetValue(15); }
            set { SetValue(15, value); }
        }

        /// <summary>
        /// 第五组数据
        /// </summary>  
        [Category("数据段")]
        [Description("第五组数据")]
        public string TRANSFER_FIFTHDATAS
        {
            get { return GetValue(16); }
            set { SetValue(16, value); }
        }

        #endregion
    }
}
