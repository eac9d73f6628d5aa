/*
 * Prepends the common header to every receive layout: six fields of 6, 10, 6, 6, 4 and 9 bytes, 41
 * in all, at indexes 0 through 5, so subclass widths start at index 6. ResetSize finalizes a
 * buffer by growing it to the layout, replacing embedded zeros with spaces and writing the content
 * length into the first field.
 */
using System.Linq;
using System.ComponentModel;

namespace SocketTransfer.SDK
{
    public class SocketReceive : SocketBase
    {
        public SocketReceive(byte[] source, params int[] phases)
            : base(source, (new int[] { 6, 10, 6, 6, 4, 9 }).Concat(phases).ToArray())
        {
        }

        /// <summary>
        /// Allocates a zero-filled buffer of the subclass widths plus the 41 header bytes.
        /// </summary>
        public SocketReceive(params int[] phases)
            : this(new byte[phases.Sum() + 41], phases)
        {

        }


        public byte[] ResetSize()
        {
            // Extending first means the added bytes are trailing zeros, which the rebuild keeps as
            // zero and the length leaves out.
            ExtendSource();
            RebuildSource();
            // The count is taken after the rebuild, so it includes the first field's own six
            // bytes, which are already nonzero.
            SetValue(0, Socket.Length(this.Source).ToString());
            return this.Source;
        }

        /// <summary>
        /// 数据段1
        /// </summary>
        [Category("数据段")]
        [Description("包长")]
        public int Size
        {
            get { return string.IsNullOrEmpty(this.GetValue(0))?0:int.Parse(this.GetValue(0)); }
            set { this.SetValue(0, value.ToString()); }
        }

        /// <summary>
        /// 数据段2
        /// </summary>
        [Category("数据段")]
        [Description("服务区码")]
        public string SERVERPARTCODE
        {
            get { return this.GetValue(1); }
            set { this.SetValue(1, value); }
        }

        /// <summary>
        /// 数据段3
        /// </summary>
        [Category("数据段")]
        [Description("门店编码")]
        public string SHOPCODE
        {
            get { return this.GetValue(2); }
            set { this.SetValue(2, value); }
        }

        /// <summary>
        /// 数据段4
        /// </summary>
        [Category("数据段")]
        [Description("机器号码")]
        public string MACHINECODE
        {
            get { return this.GetValue(3); }
            set { this.SetValue(3, value); }
        }

        /// <summary>
        /// 数据段5
        /// </summary>
        [Category("数据段")]
        [Description("传输类型")]
        public int ReceiveType
        {
            get { return string.IsNullOrEmpty(this.GetValue(4)) ? 0 : int.Parse(this.GetValue(4)); }
            set { this.SetValue(4, value.ToString()); }
        }

        /// <summary>
        /// 数据段6
        /// </summary>
        [Category("数据段")]
        [Description("传输内码")]
        public int TRANSFER_ID
        {
            get { return string.IsNullOrEmpty(this.GetValue(5)) ? 0 : int.Parse(this.GetValue(5)); }
            set { this.SetValue(5, value.ToString()); }
        }

    }
}
