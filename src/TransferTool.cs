/*
 * Typed view over a four-slot message on the SocketReceive base: an integer id at index 6 and
 * three plain strings at 7 to 9. Both constructors give the base the same four-entry list.
 */
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// 传输工具包消息体
    /// </summary>
    public class TransferTool : SocketReceive
    {
        public TransferTool(byte[] source)
            : base(source, new[] { 9, 50, 20, 2000 })
        {
        }

        public TransferTool()
            : base(new[] { 9, 50, 20, 2000 })
        {
        }

        #region 数据段

        /// <summary>
        /// 内码
        /// </summary>
        [Category("数据段")]
        [Description("内码")]
        public int TRANSFERTOOL_ID
        {
            // A null or empty slot yields 0; other text goes through int.Parse and throws on
            // non-numeric or out-of-range input.
            get { return string.IsNullOrEmpty(GetValue(6)) ? 0 : int.Parse(GetValue(6)); }
            set { SetValue(6, value.ToString()); }
        }

        /// <summary>
        /// 服务区/省份名称
        /// </summary>  
        [Category("数据段")]
        [Description("服务区/省份名称")]
        public string SERVERPART_NAME
        {
            get { return GetValue(7); }
            set { SetValue(7, value); }
        }

        /// <summary>
        /// 传送时间
        /// </summary>  
        [Category("数据段")]
        [Description("传送时间")]
        public string TRANSFERTOOL_DATE
        {
            // The date is kept as raw text; nothing here parses or formats it, so the caller picks
            // the format.
            get { return GetValue(8); }
            set { SetValue(8, value); }
        }

        /// <summary>
        /// 备注
        /// </summary>  
        [Category("数据段")]
        [Description("备注")]
        public string TRANSFERTOOL_DESC
        {
            get { return GetValue(9); }
            set { SetValue(9, value); }
        }

        #endregion

    }
}
