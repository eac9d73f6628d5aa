/*
 * Runs one round trip within a single process. It fills an EndAccountReceive record and turns it
 * into bytes with ResetSize, then hands those bytes to EventsCommodity.DoEvent. It reads the
 * answer bytes back as an EndAccountSend and prints that reply's fields. Finally it prints what
 * CommonHelper.InsertEndAccount returns for a record rebuilt from the same packet.
 */
using System;
using SocketTransfer.SDK;

namespace SocketTransfer.Example
{
    /// <summary>
    /// 调用方的一次往返：门店传输工具发出日结包，后台用 EventsCommodity 应答，再用 CommonHelper 入库
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            //门店传输工具组装日结包
            EndAccountReceive endAccount = new EndAccountReceive
            {
                SERVERPARTCODE = "1001", SHOPCODE = "101", MACHINECODE = "01", ReceiveType = 0, TRANSFER_ID = 1,
                ENDPERSONCODE = "8001", TICKETCOUNT = 12, TOTALCOUNT = 30, TOTALSELLAMOUNT = 356.5, CASH = 300, FLAG = 1,
                ENDACCOUNT_STARTDATE = "2026/12/10 08:00:00", ENDACCOUNT_DATE = "2026/12/10 20:00:00"
            };
            byte[] packet = endAccount.ResetSize();

            //后台应答并入库
            byte[] answer = EventsCommodity.DoEvent(packet);
            EndAccountSend reply = new EndAccountSend(answer);
            Console.WriteLine("Reply ({0} bytes): type {1}, service area {2}, shop {3}, transfer id {4}, flag {5}, {6} - {7}",
                reply.Size, CommonHelper.GetSendType(reply.ReceiveType), reply.SERVERPARTCODE, reply.SHOPCODE,
                reply.TRANSFER_ID, reply.FLAG, reply.ENDACCOUNT_STARTDATE, reply.ENDACCOUNT_DATE);
            // The insert gets a new EndAccountReceive parsed from packet rather than endAccount
            // itself, so it works on the values read back from the bytes.
            Console.WriteLine("Stored in HIGHWAY_EXCHANGE.T_ENDACCOUNT_EX: {0}", CommonHelper.InsertEndAccount(new EndAccountReceive(packet)));
        }
    }
}
