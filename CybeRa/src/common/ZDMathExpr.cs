/*
 * Evaluates price formulas with a small recursive-descent parser, and solves a formula for one
 * parameter. DoExpression strips spaces, resets the shared expr and pos, and then descends
 * parseAddSub → parseMulDiv → parseUnary → parsePrimary. Each level consumes characters at pos,
 * and parentheses re-enter parseAddSub. Because expr and pos hold the state of a single
 * evaluation, calls on one instance must not overlap. DoExpressionSubPar puts trial values in
 * place of the parameter text and calls DoExpression repeatedly.
 */
using System;
using System.Globalization;

namespace CybeRa.common
{
    /// <summary>
    /// 策略价格公式的计算：四则运算、括号和负号，例如"101.5-100"为1.5、"(p1+p2)/2"代入后计算。
    /// 公式不正确时抛出FormatException。
    /// </summary>
    public class ZDMathExpr
    {
        private string expr;
        private int pos;

        /// <summary>
        /// 计算公式的值
        /// </summary>
        public double DoExpression(string expression)
        {
            // With spaces removed first, the parser never has to skip whitespace; a null formula
            // becomes empty and fails in parsePrimary.
            expr = (expression ?? "").Replace(" ", "");
            pos = 0;
            double value = parseAddSub();
            // Anything left unread is an error: "1+2)" stops at ')' with pos 3 of 4.
            if (pos != expr.Length)
            {
                throw new FormatException("公式不正确：" + expression);
            }
            return value;
        }

        /// <summary>
        /// 反算参数：求参数parName的值，使公式的值等于result。从startValue开始，按step试算后用割线法逼近，
        /// 误差不超过precision时返回；算不出时返回0。
        /// 例如公式"p1-100"、result为1.5时p1为101.5。
        /// </summary>
        public double DoExpressionSubPar(string expression, decimal result, string parName, decimal startValue, decimal step, decimal precision)
        {
            double target = (double)result;
            double x0 = (double)startValue;
            // This is the second trial point; a zero step would give two equal points, so 1 is
            // used instead.
            double x1 = x0 + (step == 0 ? 1 : (double)step);
            double f0 = DoExpression(expression.Replace(parName, format(x0))) - target;
            double tolerance = precision <= 0 ? 1e-8 : (double)precision;
            if (Math.Abs(f0) <= tolerance)
            {
                return x0;
            }
            for (int i = 0; i < 100; i++)
            {
                double f1 = DoExpression(expression.Replace(parName, format(x1))) - target;
                if (Math.Abs(f1) <= tolerance)
                {
                    return x1;
                }
                // Equal residuals would make the secant denominator zero, so the search gives up
                // and returns 0.
                if (f1 == f0)
                {
                    return 0;
                }
                // Secant step. For "p1-100" with result 1.5, start 100 and step 1: f0=-1.5,
                // x1=101, f1=-0.5, x2=101-(-0.5)(1)/(1.0)=101.5, which the next pass accepts.
                double x2 = x1 - f1 * (x1 - x0) / (f1 - f0);
                x0 = x1;
                f0 = f1;
                x1 = x2;
            }
            return 0;
        }

        private static string format(double value)
        {
            //负数加括号，避免与前面的运算符相连
            string text = value.ToString("R", CultureInfo.InvariantCulture);
            return value < 0 ? "(" + text + ")" : text;
        }

        private double parseAddSub()
        {
            double value = parseMulDiv();
            // Operators are left-associative: "10-2-3" is (10-2)-3 = 5.
            while (pos < expr.Length && (expr[pos] == '+' || expr[pos] == '-'))
            {
                char op = expr[pos++];
                double right = parseMulDiv();
                value = op == '+' ? value + right : value - right;
            }
            return value;
        }

        private double parseMulDiv()
        {
            double value = parseUnary();
            while (pos < expr.Length && (expr[pos] == '*' || expr[pos] == '/'))
            {
                char op = expr[pos++];
                double right = parseUnary();
                // Division by zero gives infinity or NaN rather than an exception.
                value = op == '*' ? value * right : value / right;
            }
            return value;
        }

        private double parseUnary()
        {
            // Signs nest, so "2--3" reads as 2 minus -3 = 5.
            if (pos < expr.Length && (expr[pos] == '-' || expr[pos] == '+'))
            {
                char op = expr[pos++];
                double value = parseUnary();
                return op == '-' ? -value : value;
            }
            return parsePrimary();
        }

        private double parsePrimary()
        {
            if (pos < expr.Length && expr[pos] == '(')
            {
                pos++;
                double value = parseAddSub();
                if (pos >= expr.Length || expr[pos] != ')')
                {
                    throw new FormatException("公式括号不匹配：" + expr);
                }
                pos++;
                return value;
            }
            int start = pos;
            // Only digits and dots are read, so a leftover parameter name such as "p1" fails here.
            while (pos < expr.Length && (char.IsDigit(expr[pos]) || expr[pos] == '.'))
            {
                pos++;
            }
            double number;
            if (start == pos || !double.TryParse(expr.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("公式不正确：" + expr);
            }
            return number;
        }
    }
}
