/*
 * Carries one strategy position line (user, device, strategy, exchange, commodity, contract, side,
 * held volume, update time, leg count, main-leg flag and strategy name) as twelve '@'-separated
 * string fields. MyToString writes them and MyReadString reads them back by index. MyPropToString
 * names the same twelve positions, so the three must change together. Every field is a string, so
 * numeric values such as holdVol and legSize pass through unparsed.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 策略持仓响应信息类
    /// </summary>
   public class StrategyHoldResponseInfo : NetParent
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
       /// 持仓数量
       /// </summary>
       public string holdVol
       {
           get;
           set;
       }
       /// <summary>
       /// updateTime sits at position 8, between holdVol and legSize, and is copied as text with no
       /// format check.
       /// </summary>
       public string updateTime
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
       /// 转换字符串
       /// </summary>
       /// <returns></returns>
       public override string MyToString()
       {
           // Fixed order from userID (0) to startegyName (11). A field value that contains '@'
           // would split into two pieces on read and push startegyName out of index 11.
           string info = userID + "@" + machineID + "@" + strategyID + "@" + exchangeNo + "@" + commoityNo + "@" + contractNo
               + "@" + buySale + "@" + holdVol + "@" + updateTime + "@" + legSize + "@" + isActiveLeg
               + "@" + startegyName;

           return info;
       }
       /// <summary>
       /// 读取策略持仓
       /// </summary>
       /// <param name="temp"></param>
       public override void MyReadString(string temp)
       {
           // Needs at least twelve pieces. A shorter string throws on the first missing index
           // after the earlier properties are already overwritten, and any extra pieces are
           // ignored.
           string[] parm = temp.Split("@".ToCharArray());
           userID = parm[0];
           machineID = parm[1];
           strategyID = parm[2];
           exchangeNo = parm[3];
           commoityNo = parm[4];
           contractNo = parm[5];
           buySale = parm[6];
           holdVol = parm[7];
           updateTime = parm[8];
           legSize = parm[9];
           isActiveLeg = parm[10];
           startegyName = parm[11];
       }
       /// <summary>
       /// 拼属性值串,属性间以@符号分隔
       /// </summary>
       /// <returns></returns>
       public static string MyPropToString()
       {
           // The property names in the same twelve positions that MyToString and MyReadString use.
           return "userID@machineID@strategyID@exchangeNo@commoityNo@contractNo@buySale@holdVol@updateTime@legSize@isActiveLeg@startegyName";
       }
    }
}
