// ============================================
// 文件名：          WeChatPushSaleReceive.cs
// 功能描述：        微信推送消息实体请求类
// ============================================
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    /// <summary>
    /// Carries a detail ID, a data type, ten text rank groups and a description at indices 4 to 17,
    /// all kept as text through the base class's GetValue and SetValue.
    /// </summary>
    public class WeChatPushSaleReceive : WeChatPushReceive
    {
        /// <summary>
        /// The 14-entry array lines up in order with indices 4 to 17. The 3000 entries fall on the
        /// ten rank strings at 6 to 15, the 2000 on the description at 16, and the 9 and 8 on the
        /// integer fields. The parameterless constructor repeats the array and must match it.
        /// </summary>
        public WeChatPushSaleReceive(byte[] source)
            : base(source, new int[]{
                9,8,
                3000,3000,3000,3000,3000,3000,
			    3000,3000,3000,3000,2000,
			    9
		    })
        { }

        public WeChatPushSaleReceive()
            : base(new int[]{
                9,8,
                3000,3000,3000,3000,3000,3000,
			    3000,3000,3000,3000,2000,
			    9
		    })
        { }

        /// <summary>
        /// Declared first but stored last, at index 17; WeChatPushSaleSend keeps this ID at index
        /// 4.
        /// </summary>
        [Description("内码"), Category("数据段")]
        public int WECHATPUSHSALES_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(17)) ? 0 : int.Parse(this.GetValue(17)); }
            set { this.SetValue(17, value.ToString()); }
        }
        [Description("推送明细内码"), Category("数据段")]
        public int WECHATPUSHDETAIL_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(4)) ? 0 : int.Parse(this.GetValue(4)); }
            set { this.SetValue(4, value.ToString()); }
        }
        [Description("数据类型"), Category("数据段")]
        public int DATA_TYPE
        {
            // DATA_TYPE goes through int.Parse, so empty text reads as 0 and text like "1.0"
            // throws FormatException.
            get { return string.IsNullOrEmpty(this.GetValue(5)) ? 0 : int.Parse(this.GetValue(5)); }
            set { this.SetValue(5, value.ToString()); }
        }
        /// <summary>
        /// The ten rank properties map to consecutive indices 6 to 15 in declaration order and are
        /// stored verbatim, with no format imposed on their content.
        /// </summary>
        [Description("第一组数据"), Category("数据段")]
        public string FIRST_RANK
        {
            get { return this.GetValue(6); }
            set { this.SetValue(6, value); }
        }
        [Description("第二组数据"), Category("数据段")]
        public string SECOND_RANK
        {
            get { return this.GetValue(7); }
            set { this.SetValue(7, value); }
        }
        [Description("第三组数据"), Category("数据段")]
        public string THIRD_RANK
        {
            get { return this.GetValue(8); }
            set { this.SetValue(8, value); }
        }
        [Description("第四组数据"), Category("数据段")]
        public string FOURTH_RANK
        {
            get { return this.GetValue(9); }
            set { this.SetValue(9, value); }
        }
        [Description("第五组数据"), Category("数据段")]
        public string FIFTH_RANK
        {
            get { return this.GetValue(10); }
            set { this.SetValue(10, value); }
        }
        [Description("第六组数据"), Category("数据段")]
        public string SIXTH_RANK
        {
            get { return this.GetValue(11); }
            set { this.SetValue(11, value); }
        }
        [Description("第七组数据"), Category("数据段")]
        public string SEVENTH_RANK
        {
            get { return this.GetValue(12); }
            set { this.SetValue(12, value); }
        }
        [Description("第八组数据"), Category("数据段")]
        public string EIGHTH_RANK
        {
            get { return this.GetValue(13); }
            set { this.SetValue(13, value); }
        }
        [Description("第九组数据"), Category("数据段")]
        public string NINTH_RANK
        {
            get { return this.GetValue(14); }
            set { this.SetValue(14, value); }
        }
        [Description("第十组数据"), Category("数据段")]
        public string TENTH_RANK
        {
            get { return this.GetValue(15); }
            set { this.SetValue(15, value); }
        }
        /// <summary>
        /// Index 16, between the last rank and the ID.
        /// </summary>
        [Description("备注"), Category("数据段")]
        public string WECHATPUSHSALES_DESC
        {
            get { return this.GetValue(16); }
            set { this.SetValue(16, value); }
        }
    }
}
