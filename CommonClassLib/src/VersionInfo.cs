/*
 * Carries version data as three '@'-separated strings, version, mustUpdate and MustVersion,
 * written, read back by index and named in that same order.
 */
using System;

namespace CommonClassLib
{
    /// <summary>
    /// 版本信息
    /// </summary>
    public class VersionInfo : NetParent
    {
        public string version
        {
            get;
            set;
        }
        public string mustUpdate
        {
            get;
            set;
        }
        public string MustVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Fixed three-position layout. No field is parsed or compared here.
        /// </summary>
        public override string MyToString()
        {
            return version + "@" + mustUpdate + "@" + MustVersion;
        }

        public override void MyReadString(string temp)
        {
            // Needs at least three pieces, or an index throws.
            string[] tmp = temp.Split('@');
            version = tmp[0];
            mustUpdate = tmp[1];
            MustVersion = tmp[2];
        }
         public static string MyPropToString()
        {
             return "version@mustUpdate@MustVersion";
        }
    }

}
