/*
 * Plain data holder pairing a name with a code, with no logic.
 */
namespace CybeRa
{
    public class JiaoYiSuoInfo
    {
        public string name { get; set; }

        public string code { get; set; }

        public JiaoYiSuoInfo()
        {
        }
    }
}
