/*
 * Lays out a commodity sales message on top of the 41-byte common header from SocketReceive:
 * eleven more fixed-width fields totalling 375 bytes, so the full record is 416 bytes and indexes
 * 6 through 16 follow the header's 0 through 5. Each property reads or writes one field by index
 * in the shared byte buffer, and numeric properties convert to and from text, returning 0 for a
 * blank field.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class CommoditySaleReceive : SocketReceive
    {
        /// <summary>
        /// Wraps received bytes as given, so a buffer shorter than 416 bytes fails on reads past
        /// its end until ResetSize extends it.
        /// </summary>
        public CommoditySaleReceive(byte[] source)
            : base(source, new int[] { 20, 20, 9, 50, 10, 200, 16, 16, 16, 16, 2 })
        {
        }

        /// <summary>
        /// Starts from a zero-filled 416-byte buffer, the body widths' 375 plus 41 header bytes.
        /// </summary>
        public CommoditySaleReceive()
            : base(new int[] { 20, 20, 9, 50, 10, 200, 16, 16, 16, 16, 2 })
        {
        }

        /// <summary>
        /// 数据段7
        /// </summary>
        [Category("数据段")]
        [Description("开始时间")]
        public string STARTDATE
        {
            get { return this.GetValue(6); }
            set { this.SetValue(6, value); }
        }

        /// <summary>
        /// 数据段8
        /// </summary>
        [Category("数据段")]
        [Description("结束时间")]
        public string ENDDATE
        {
            get { return this.GetValue(7); }
            set { this.SetValue(7, value); }
        }

        /// <summary>
        /// 数据段9
        /// </summary>
        [Category("数据段")]
        [Description("内码")]
        public int COMMODITYSALE_ID
        {
            // This 9-byte field starts at offset 81 (41+20+20); a blank field reads as 0, but
            // non-numeric text makes int.Parse throw.
            get { return string.IsNullOrEmpty(this.GetValue(8)) ? 0 : int.Parse(this.GetValue(8)); }
            set { this.SetValue(8, value.ToString()); }
        }

        /// <summary>
        /// 数据段10
        /// </summary>
        [Category("数据段")]
        [Description("商品类型")]
        public string COMMODITY_TYPE
        {
            get { return this.GetValue(9); }
            set { this.SetValue(9, value); }
        }

        /// <summary>
        /// 数据段11
        /// </summary>
        [Category("数据段")]
        [Description("商品编码")]
        public string COMMODITY_CODE
        {
            get { return this.GetValue(10); }
            set { this.SetValue(10, value); }
        }

        /// <summary>
        /// 数据段12
        /// </summary>
        [Category("数据段")]
        [Description("商品名称")]
        public string COMMODITY_NAME
        {
            // The 200-byte field starts at offset 150; SetValue cuts an encoded name longer than
            // 200 bytes and space-pads a shorter one.
            get { return this.GetValue(11); }
            set { this.SetValue(11, value); }
        }

        /// <summary>
        /// 数据段13
        /// </summary>
        [Category("数据段")]
        [Description("客单数量")]
        public int TICKETCOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(12)) ? 0 : int.Parse(this.GetValue(12)); }
            set { this.SetValue(12, value.ToString()); }
        }

        /// <summary>
        /// 数据段14
        /// </summary>
        [Category("数据段")]
        [Description("销售数量")]
        public double TOTALCOUNT
        {
            // double.Parse and ToString follow the current culture, so the decimal text written
            // and read depends on the machine's number format.
            get { return string.IsNullOrEmpty(this.GetValue(13)) ? 0 : double.Parse(this.GetValue(13)); }
            set { this.SetValue(13, value.ToString()); }
        }

        /// <summary>
        /// 数据段15
        /// </summary>
        [Category("数据段")]
        [Description("销售金额")]
        public double TOTALSELLAMOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(14)) ? 0 : double.Parse(this.GetValue(14)); }
            set { this.SetValue(14, value.ToString()); }
        }

        /// <summary>
        /// 数据段16
        /// </summary>
        [Category("数据段")]
        [Description("优惠金额")]
        public double TOTALOFFAMOUNT
        {
            get { return string.IsNullOrEmpty(this.GetValue(15)) ? 0 : double.Parse(this.GetValue(15)); }
            set { this.SetValue(15, value.ToString()); }
        }

        /// <summary>
        /// 数据段17
        /// </summary>
        [Category("数据段")]
        [Description("单据类型")]
        public int FLAG
        {
            // The last field is only 2 bytes wide, so a value whose text is longer, such as 100,
            // keeps just its first two bytes, "10".
            get { return string.IsNullOrEmpty(this.GetValue(16)) ? 0 : int.Parse(this.GetValue(16)); }
            set { this.SetValue(16, value.ToString()); }
        }

    }
}
