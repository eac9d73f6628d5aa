// ============================================
// 文件名：          WeChatPushSaleSend.cs
// 功能描述：        微信推送消息实体响应类
// ============================================
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// Exposes three integer fields at indices 4 to 6 over the base class's text storage. The ID
    /// that WeChatPushSaleReceive keeps at 17 is at 4 here, and the detail ID and data type move
    /// from 4 and 5 to 5 and 6.
    /// </summary>
    public class WeChatPushSaleSend : WeChatPushSend
    {
        public WeChatPushSaleSend(byte[] source)
            : base(source, new int[]{
                9,8,8,9
		    })
        { }

        public WeChatPushSaleSend()
            : base(new int[]{
                9,8,8,9
		    })
        { }

        [Description("内码"), Category("数据段")]
        public int WECHATPUSHSALES_ID
        {
            // Null or empty text reads as 0. Other text goes through int.Parse and throws if it is
            // not an integer in Int32 range.
            get { return string.IsNullOrEmpty(this.GetValue(4)) ? 0 : int.Parse(this.GetValue(4)); }
            set { this.SetValue(4, value.ToString()); }
        }
        [Description("推送内码"), Category("数据段")]
        public int WECHATPUSHDETAIL_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(5)) ? 0 : int.Parse(this.GetValue(5)); }
            set { this.SetValue(5, value.ToString()); }
        }
        [Description("数据类型"), Category("数据段")]
        public int DATA_TYPE
        {
            get { return string.IsNullOrEmpty(this.GetValue(6)) ? 0 : int.Parse(this.GetValue(6)); }
            set { this.SetValue(6, value.ToString()); }
        }
    }
}
