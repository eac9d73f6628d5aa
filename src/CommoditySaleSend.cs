/*
 * Lays out the commodity sales request: the common 41-byte header plus four fields of widths 16,
 * 2, 20 and 20, 99 bytes in all. Unlike the receive layout, the id and flag come first at indexes
 * 6 and 7, with the dates at 8 and 9.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class CommoditySaleSend : SocketSend
    {
        public CommoditySaleSend(byte[] source)
            : base(source, new int[] { 16,2,20,20 })
        {
        }

        public CommoditySaleSend()
            : base(new int[] { 16, 2, 20, 20 })
        {
        }

        /// <summary>
        /// 数据段9
        /// </summary>
        [Category("数据段")]
        [Description("开始时间")]
        public string STARTDATE
        {
            get { return this.GetValue(8); }
            // Index 8 starts at offset 59 (41+16+2) and spans 20 bytes.
            set { this.SetValue(8, value); }
        }

        /// <summary>
        /// 数据段10
        /// </summary>
        [Category("数据段")]
        [Description("结束时间")]
        public string ENDDATE
        {
            get { return this.GetValue(9); }
            set { this.SetValue(9, value); }
        }

        /// <summary>
        /// 数据段7
        /// </summary>
        [Category("数据段")]
        [Description("内码")]
        public int COMMODITYSALE_ID
        {
            // Index 6 is the 16-byte field right after the header; a blank field reads as 0.
            get { return string.IsNullOrEmpty(this.GetValue(6)) ? 0 : int.Parse(this.GetValue(6)); }
            set { this.SetValue(6, value.ToString()); }
        }

        /// <summary>
        /// 数据段8
        /// </summary>
        [Category("数据段")]
        [Description("单据类型")]
        public int FLAG
        {
            get { return string.IsNullOrEmpty(this.GetValue(7)) ? 0 : int.Parse(this.GetValue(7)); }
            set { this.SetValue(7, value.ToString()); }
        }
    }
}
