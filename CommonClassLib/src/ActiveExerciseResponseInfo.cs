/*
 * Carries the reply to an option exercise request as ten fields and converts it to and from one
 * '@'-separated string. MyToString writes the fields in a fixed order. MyReadString splits a
 * string and assigns the parts back by position in that same order. The static MyPropToString
 * gives the field names in that order, so all three must change together. Only the commission is
 * typed as a number; the other nine fields stay text.
 */
using System;

namespace CommonClassLib
{
    #region ActiveExerciseResponseInfo
    /// <summary>
    /// 期权执行应答
    /// </summary>
    public class ActiveExerciseResponseInfo : NetParent
    {
        #region Model
        private string _userid;
        private string _accountno;
        private string _exercisevol;
        /// <summary>
        /// This is the only non-string field. MyToString writes it with the decimal's default text
        /// form, and MyReadString parses it back rather than copying it.
        /// </summary>
        private decimal _exercisecommision;
        private string _buysale;
        private string _code;
        private string _exchangeno;
        private string _exerciseno;
        private string _date;
        private string _time;
        public string userId
        {
            set { _userid = value; }
            get { return _userid; }
        }
        /// <summary>
        /// FAccountNo
        /// </summary>
        public string accountNo
        {
            set { _accountno = value; }
            get { return _accountno; }
        }
        /// <summary>
        /// FExerciseVol
        /// </summary>
        public string exerciseVol
        {
            set { _exercisevol = value; }
            get { return _exercisevol; }
        }
        /// <summary>
        /// FExerciseCommision
        /// </summary>
        public decimal exerciseCommision
        {
            set { _exercisecommision = value; }
            get { return _exercisecommision; }
        }
        /// <summary>
        /// FBuySale
        /// </summary>
        public string buySale
        {
            set { _buysale = value; }
            get { return _buysale; }
        }
        /// <summary>
        /// FCode
        /// </summary>
        public string code
        {
            set { _code = value; }
            get { return _code; }
        }
        /// <summary>
        /// FExchangeCode
        /// </summary>
        public string exchangeNo
        {
            set { _exchangeno = value; }
            get { return _exchangeno; }
        }
        /// <summary>
        /// FExerciseNo
        /// </summary>
        public string exerciseNo
        {
            set { _exerciseno = value; }
            get { return _exerciseno; }
        }
        /// <summary>
        /// FExerciseDate
        /// </summary>
        public string date
        {
            set { _date = value; }
            get { return _date; }
        }
        /// <summary>
        /// FExerciseTime
        /// </summary>
        public string time
        {
            set { _time = value; }
            get { return _time; }
        }
        #endregion Model
        /// <summary>
        /// Null string fields become empty text between separators, so the result always has ten
        /// parts and nine '@'. A value that itself contains '@' adds a part and shifts every later
        /// field on reading.
        /// </summary>
        public override string MyToString()
        {
            string temp = this.userId + "@" +
                          this.accountNo + "@" +
                          this.exerciseVol + "@" +
                          this.exerciseCommision + "@" +
                          this.buySale + "@" +
                          this.code + "@" +
                          this.exchangeNo + "@" +
                          this.exerciseNo + "@" +
                          this.date + "@" +
                          this.time;
            return temp;
        }
        public override void MyReadString(string temp)
        {
            // A string with fewer than ten parts throws IndexOutOfRangeException at the first
            // missing index, after the earlier properties are already assigned. Parts past the
            // tenth are ignored.
            string[] splitList = temp.Split('@');
            userId = splitList[0];
            accountNo = splitList[1];
            exerciseVol = splitList[2];
            // An empty commission part is read as 0M without parsing. Any other text goes to
            // CommonFunction.PaseDecimal, so a part such as "12.5" is parsed there and not here.
            exerciseCommision = splitList[3] == "" ?0M:CommonFunction.PaseDecimal(splitList[3]);
            buySale = splitList[4];
            code = splitList[5];
            exchangeNo = splitList[6];
            exerciseNo = splitList[7];
            date = splitList[8];
            time = splitList[9];
        }
        /// <summary>
        /// Returns the property names joined with '@' in the order MyToString writes their values.
        /// Splitting both strings pairs each name with its value by index; for example, index 3 of
        /// each holds exerciseCommision.
        /// </summary>
        public static string MyPropToString()
        {
            string temp = "userId" + "@" +
                          "accountNo" + "@" +
                          "exerciseVol" + "@" +
                          "exerciseCommision" + "@" +
                          "buySale" + "@" +
                          "code" + "@" +
                          "exchangeNo" + "@" +
                          "exerciseNo" + "@" +
                          "date" + "@" +
                          "time";
            return temp;
        }
    }
    #endregion
}
