/*
 * Carries a change to a strategy position, a fill that opens or reduces, as thirteen '@'-separated
 * string fields. The layout matches the position response except that position 7 is filledVol,
 * position 8 is addReduce and an extra isUseContractNo sits at position 12. MyToString,
 * MyReadString and MyPropToString share that index layout and must be kept in step. Values stay as
 * strings, so flags such as addReduce and isActiveLeg are compared as text by whoever uses them.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 修改持仓信息类
    /// </summary>
   public class UpdateStrateryHold: NetParent
    {
       /// <summary>
       /// 用户ID
       /// </summary>
       public string userID
       {
           get;
           set;
       }
       /// <summary>
       /// 设备ID
       /// </summary>
       public string machineID
       {
           get;
           set;
       }
       /// <summary>
       /// 策略ID
       /// </summary>
       public string strategyID
       {
           get;
           set;
       }
       /// <summary>
       /// 交易所代码
       /// </summary>
       public string exchangeNo
       {
           get;
           set;
       }
       /// <summary>
       /// 品种代码
       /// </summary>
       public string commoityNo
       {
           get;
           set;
       }
       /// <summary>
       /// 合约代码
       /// </summary>
       public string contractNo
       {
           get;
           set;
       }
       /// <summary>
       /// 买卖方向 0:买  1:卖
       /// </summary>
       public string buySale
       {
           get;
           set;
       }
       /// <summary>
       /// 成交数量
       /// </summary>
       public string filledVol
       {
           get;
           set;
       }
       /// <summary>
       /// 增减仓 0:开仓  1;减仓返回
       /// </summary>
       public string addReduce
       {
           get;
           set;
       }
       /// <summary>
       /// 策略腿数
       /// </summary>
       public string legSize
       {
           get;
           set;
       }
       /// <summary>
       /// 是否主腿 0:主腿 1:非主腿
       /// </summary>
       public string isActiveLeg
       {
           get;
           set;
       }
       /// <summary>
       /// 策略名称
       /// </summary>
       public string startegyName
       {
           get;
           set;
       }
       /// <summary>
       /// 是否使用主力合约报单，执行平仓  1=使用，其他=不使用
       /// </summary>
       public string isUseContractNo
       {
           get;
           set;
       }
       /// <summary>
       /// 转换字符串
       /// </summary>
       /// <returns></returns>
       public override string MyToString()
       {
           // Thirteen fields, with isUseContractNo last at index 12. A null property is written as
           // an empty segment, not as the text "null".
           string info = userID + "@" + machineID + "@" + strategyID + "@" + exchangeNo + "@" + commoityNo + "@" + contractNo
               + "@" + buySale + "@" + filledVol + "@" + addReduce + "@" + legSize + "@" + isActiveLeg
               + "@" + startegyName + "@" + isUseContractNo;

           return info;
       }
       /// <summary>
       /// 读取修改策略持仓
       /// </summary>
       /// <param name="temp"></param>
       public override void MyReadString(string temp)
       {
           // Has no length check. The string must split into at least thirteen pieces, so a
           // twelve-field string in the position response layout throws at parm[12] after the
           // other properties are already set.
           string[] parm = temp.Split("@".ToCharArray());
           userID = parm[0];
           machineID = parm[1];
           strategyID = parm[2];
           exchangeNo = parm[3];
           commoityNo = parm[4];
           contractNo = parm[5];
           buySale = parm[6];
           filledVol = parm[7];
           addReduce = parm[8];
           legSize = parm[9];
           isActiveLeg = parm[10];
           startegyName = parm[11];
           isUseContractNo = parm[12];
       }
       /// <summary>
       /// 拼属性值串,属性间以@符号分隔
       /// </summary>
       /// <returns></returns>
       public static string MyPropToString()
       {
           // Its names are in the same index order as the writer and reader, ending with
           // isUseContractNo.
           return "userID@machineID@strategyID@exchangeNo@commoityNo@contractNo@buySale@filledVol@addReduce@legSize@isActiveLeg@startegyName@isUseContractNo";
       }
    }
}
