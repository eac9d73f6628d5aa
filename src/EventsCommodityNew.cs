using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Reflection;
using System.Data.Common;


namespace SocketTransfer.SDK
{
    public class EventsCommodityNew
    {
        /// <summary>
        /// 处理方法：Byte数组数据返回Byte
        /// </summary>
        /// <param name="_Receive"></param>
        public static byte[] DoEvent(byte[] _Receive, int Type = 1)
        {
            try
            {
                if (Type == 1)
                {
                    //反序列化
                    string[] files =(string[])BytesToObject(_Receive);
                    if (files == null || files.Length==0)
                    {
                        LogHelper.WriteReceiveLog("非法数据包!", "", false);
                        return null;
                    }
                    else
                    {
                        return ObjectToBytes(DoEvent(files));
                    }
                }
                else
                {
                    LogHelper.WriteReceiveLog("未定义接受方法或数据包不完整!", "", false); 
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteReceiveLog("DoEvent(byte):" + ex.Message, "", false); 
                return null;
            }
        }

        /// <summary>
        /// 处理方法：String数组数据返回String数组
        /// </summary>
        /// <param name="_Receive"></param>
        private static  string[] DoEvent(string[] files)
        {
            string[] _Receive = null;
            try
            {
                switch (int.Parse(files[0]))
                {
                    case 0:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[21]; _Receive[2] = files[4];
                        break;
                    case 1:
                        _Receive = new string[4];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[2]; _Receive[3] = files[17];
                        break;
                    case 2:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[30]; _Receive[2] = files[2];
                        break;
                    case 3:
                        _Receive = new string[4];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[2]; _Receive[3] = files[3];
                        break;
                    case 4:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[41];
                        break;
                    case 5:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[15];
                        break;
                    case 7:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[files.Length - 2]; _Receive[2] = files[5];
                        break;
                    case 8:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[files.Length - 3]; _Receive[2] = files[3];
                        break;
                    case 9:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[8];
                        break;
                    case 10:
                        _Receive = new string[4];
                        _Receive[0] = files[0]; _Receive[1] = files[files.Length - 4]; _Receive[2] = files[files.Length - 2]; _Receive[3] = files[files.Length-1];
                        break;
                    case 11:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[files.Length - 3]; _Receive[2] = files[files.Length - 1];
                        break;
                    case 12:
                        _Receive = new string[4];
                        _Receive[0] = files[0]; _Receive[1] = files[files.Length - 4]; _Receive[2] = files[files.Length - 2]; _Receive[3] = files[files.Length - 1];
                        break;
                    case 20:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[24]; _Receive[2] = files[3];
                        break;
                    case 21:
                        _Receive = new string[3];
                        _Receive[0] = files[0]; _Receive[1] = files[25]; _Receive[2] = files[3];
                        break;
                    case 23:
                        _Receive = new string[4];
                        _Receive[0] = files[0]; _Receive[1] = files[4]; _Receive[2] = files[2]; _Receive[3] = files[19];
                        break;
                    case 24:
                        _Receive = new string[2];
                        _Receive[0] = files[0]; _Receive[1] = files[1];
                        break;
                    case 25:
                        _Receive = new string[8];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[2]; _Receive[3] = files[3];
                        _Receive[4] = files[4]; _Receive[5] = files[5]; _Receive[6] = files[6]; _Receive[7] = files[8];
                        break;
                    case 26:
                        _Receive = new string[8];
                        _Receive[0] = files[0]; _Receive[1] = files[1]; _Receive[2] = files[7]; _Receive[3] = files[8];
                        _Receive[4] = files[2]; _Receive[5] = files[3]; _Receive[6] = files[4]; _Receive[7] = files[6];
                        break;
                    case 99:
                        _Receive = files;//原样返回收到的数组
                        break;
                    case 100:
                        _Receive =files;//测试方法支持修改哦
                        _Receive[1] = "Recieve";
                        _Receive[2]=DateTime.Now.ToString();
                        break;
                    default:
                        _Receive = files;
                        break;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteReceiveLog("DoEvent(string):"+ex.Message,"",false);	
            }
            return _Receive;
        }


               //Object转成字节数据    
       public static Byte[] ObjectToBytes(Object obj)    
           {    
               using (MemoryStream stream = new MemoryStream())    
               {    
                  IFormatter formatter = new BinaryFormatter();    
                   formatter.Serialize(stream, obj);    
                   return stream.GetBuffer();    
               }    
         
         }


        //字节数据转成Object   
        public static Object BytesToObject(byte[] Bytes)   
        {    
           using (MemoryStream stream = new MemoryStream(Bytes))    
           {    
              IFormatter formatter = new BinaryFormatter();    
               formatter.Binder = new StringArrayBinder();
               return formatter.Deserialize(stream);    
           }    
       }

        //数据包只传字符串数组：其它类型不予创建
        private sealed class StringArrayBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string[]).FullName || typeName == typeof(string).FullName)
                {
                    return Type.GetType(typeName);
                }
                throw new SerializationException("非法数据类型:" + typeName);
            }
        }

        /// <summary>
        /// 赋值:泛型单个对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fieles">1.数组索引第0项，请在本方法switch中设置表名</param>
        public static void Assignment_Test<T>(T t, params string[] fieles)
        {
            Type dataType = typeof(T);
            PropertyInfo[] pro = dataType.GetProperties();
            if (fieles != null && fieles.Length > 0 && pro.Length + 1 == fieles.Length)
            {
                bool IsTableName = false;
                #region 设置表名
                if (fieles[0] != null) switch (fieles[0])
                    {
                        case "SERVERPART":
                            IsTableName = true;
                            break;
                        default:
                            break;
                    }
                #endregion
                if (IsTableName)
                {
                    for (int i = 0; i < pro.Length; i++)
                    {
                        if (IsType(pro[i].PropertyType, "System.String"))
                        {
                            pro[i].SetValue(t, fieles[i + 1], null);
                        }
                        else if (IsType(pro[i].PropertyType, "System.Boolean"))
                        {
                            pro[i].SetValue(t, bool.Parse(fieles[i + 1]), null);
                        }
                        else if (IsType(pro[i].PropertyType, "System.Int32"))
                        {
                            if (fieles[i + 1] != "")
                                pro[i].SetValue(t, int.Parse(fieles[i + 1]), null);
                            else pro[i].SetValue(t, 0, null);
                        }

                        else if (IsType(pro[i].PropertyType, "System.Double"))
                        {
                            if (fieles[i + 1] != "")
                                pro[i].SetValue(t, double.Parse(fieles[i + 1]), null);
                            else pro[i].SetValue(t, 0, null);
                        }
                        //datetimes对象可空
                        else if (IsType(pro[i].PropertyType, "System.Nullable`1[System.DateTime]"))
                        {
                            if (fieles[i + 1] != "")
                            {
                                try
                                {
                                    pro[i].SetValue(t, DateTime.ParseExact(fieles[i + 1], "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.CurrentCulture), null);
                                }
                                catch
                                {
                                    throw new Exception("请检查您的是 时间类型是否为：yyyy-MM-dd HH:mm:ss");
                                }
                            }
                            else pro[i].SetValue(t, null, null);
                        }
                        else
                        {
                            throw new Exception("泛型中存在不支持的数据类型");
                        }
                    }
                }
                else
                {
                    throw new Exception("数组索引第0项，请在本方法switch中设置表名");
                }
            }
            else
            {
                throw new Exception("数组索引异常，请检查数组是否包含表名和泛型实体属性索引");
            }
        }

        public static bool IsType(Type type, string typeName)
        {
            if (type.ToString() == typeName) return true;
            if (type.ToString() == "System.Object") return false;
            return IsType(type.BaseType, typeName);
        }
    }

}
