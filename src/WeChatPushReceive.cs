/*
 * Reads or builds a message on SocketBase whose layout list is four fixed entries followed by the
 * caller's phases. Indices 0 to 3 expose the fixed part, and ResetSize stores a length of Source
 * in index 0 before returning the buffer.
 */
using System.Linq;
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class WeChatPushReceive : SocketBase
    {
        public WeChatPushReceive(byte[] source, params int[] phases)
            : base(source, new[] { 6, 20, 8, 4 }.Concat(phases).ToArray())
        {
        }
        /// <summary>
        /// Allocates phases.Sum() + 38 bytes, where 38 = 6 + 20 + 8 + 4, so the array length equals
        /// the sum of the whole list; e.g. phases {10, 5} gives 53 bytes.
        /// </summary>
        public WeChatPushReceive(params int[] phases)
            : this(new byte[phases.Sum() + 38], phases)
        {
        }

        public byte[] ResetSize()
        {
            // Both base calls run before the length is taken, so index 0 reflects Source as it
            // stands after them; the send form skips RebuildSource.
            ExtendSource();
            RebuildSource();
            SetValue(0, Socket.Length(Source).ToString());
            return Source;
        }

        #region 数据段

        /// <summary>
        /// 包长
        /// </summary>
        [Category("数据段")]
        [Description("包长")]
        public int Size
        {
            // Reads the slot that ResetSize fills, giving 0 while it is null or empty.
            get { return string.IsNullOrEmpty(GetValue(0)) ? 0 : int.Parse(GetValue(0)); }
            set { SetValue(0, value.ToString()); }
        }

        /// <summary>
        /// 省份编码
        /// </summary>
        [Category("数据段")]
        [Description("省份编码")]
        public string PROVINCE_CODE
        {
            get { return GetValue(1); }
            set { SetValue(1, value); }
        }

        /// <summary>
        /// 分组类型
        /// </summary>
        [Category("数据段")]
        [Description("分组类型")]
        public int GROUP_TYPE
        {
            get { return string.IsNullOrEmpty(GetValue(2)) ? 0 : int.Parse(GetValue(2)); }
            set { SetValue(2, value.ToString()); }
        }

        /// <summary>
        /// 传输类型
        /// </summary>
        [Category("数据段")]
        [Description("传输类型")]
        public int ReceiveType
        {
            get { return string.IsNullOrEmpty(GetValue(3)) ? 0 : int.Parse(GetValue(3)); }
            set { SetValue(3, value.ToString()); }
        }
        #endregion
    }
}
