/*
 * Declares two plain holders of string fields that pair zd and upper codes for an exchange, one
 * per contract and one per commodity. Each field starts as an empty string, so an unset field
 * reads as "" rather than null.
 */
namespace CommonClassLib.ContractTransfer
{
    public class CodeTransferInfo
    {
        public string exchangeCode = "";
        public string zdCode = "";
        public string zdCommodityNo = "";
        public string zdContractNo = "";
        public string upperCode = "";
        public string upperCommodityNo = "";
        public string upperContractNo = "";
    }
    public class CommodityTransferInfo
    {
        public string exchangeCode = "";
        public string zdCommodityNo = "";
        public string upperCommodityNo = "";
    }
}
