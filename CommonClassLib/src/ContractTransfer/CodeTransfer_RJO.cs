/*
 * Converts a contract code of this system plus an exchange code into a CodeTransferInfo. It looks
 * the code up in CodeTransferTemplate and copies the bean's fields into the result.
 */
using System;

namespace CommonClassLib.ContractTransfer
{
    /// <summary>
    /// 合约代码转换：本系统合约代码转成上手合约代码，转换表见 CodeTransferTemplate
    /// </summary>
    public class CodeTransfer_RJO
    {
        /// <summary>
        /// 根据本系统合约代码取上手合约信息；转换表里没有时商品、合约字段为空
        /// </summary>
        public static CodeTransferInfo getUpperCodeInfoByZDCode(string zdCode, string exchangeCode)
        {
            CodeBean bean = CodeTransferTemplate.getUpperCodeInfoByZDCode(zdCode, exchangeCode);
            CodeTransferInfo info = new CodeTransferInfo();
            info.exchangeCode = exchangeCode;
            info.zdCode = zdCode;
            info.zdCommodityNo = bean.zdProduct;
            info.zdContractNo = bean.zdContractDate;
            info.upperCommodityNo = bean.upperProduct;
            info.upperContractNo = bean.upperContractDate;
            // String concatenation treats null as empty, so upperCode is never null; for example,
            // it is "" when both parts are empty or null.
            info.upperCode = bean.upperProduct + bean.upperContractDate;
            return info;
        }
    }
}
