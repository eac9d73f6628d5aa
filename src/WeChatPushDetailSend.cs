// ============================================
// 文件名：          WeChatPushDetailSend.cs
// 功能描述：        微信推送消息实体响应类
// ============================================
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// Exposes five values at indices 4 to 8 through the base class's GetValue and SetValue, all
    /// stored as text.
    /// </summary>
    public class WeChatPushDetailSend : WeChatPushSend
    {
        /// <summary>
        /// The five-entry array matches the five indices 4 to 8 read below. The parameterless
        /// constructor repeats it, and the two must stay identical.
        /// </summary>
        public WeChatPushDetailSend(byte[] source)
            : base(source, new int[]{
                9,200,50,20,9
		    })
        { }

        public WeChatPushDetailSend()
            : base(new int[]{
                9,200,50,20,9
		    })
        { }

        /// <summary>
        /// The ID sits at index 8 here but at 43 in WeChatPushDetailReceive, so values cannot be
        /// copied between the two classes by index. Indices 4 to 7 do line up.
        /// </summary>
        [Description("内码"), Category("数据段")]
        public int WECHATPUSHDETAIL_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(8)) ? 0 : int.Parse(this.GetValue(8)); }
            set { this.SetValue(8, value.ToString()); }
        }
        [Description("微信内码"), Category("数据段")]
        public int RTWECHATPUSH_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(4)) ? 0 : int.Parse(this.GetValue(4)); }
            set { this.SetValue(4, value.ToString()); }
        }
        [Description("统计范围"), Category("数据段")]
        public string DIRECTION_IDS
        {
            get { return this.GetValue(5); }
            set { this.SetValue(5, value); }
        }
        [Description("用户名称"), Category("数据段")]
        public string USER_NAME
        {
            get { return this.GetValue(6); }
            set { this.SetValue(6, value); }
        }
        [Description("统计时间"), Category("数据段")]
        public string STATISTICS_DATE
        {
            get { return this.GetValue(7); }
            set { this.SetValue(7, value); }
        }
    }
}
