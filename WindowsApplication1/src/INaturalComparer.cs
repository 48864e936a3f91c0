using System;
using System.Collections;
using System.Collections.Generic;

namespace WindowsApplication1
{
    /// <summary>
    /// Sorts names in natural order: digit runs compare by value, so "X2" sorts before "X10", and
    /// text runs compare with the current culture, ignoring case.
    /// </summary>
    public class INaturalComparer : IComparer<string>
    {

        /// <summary>
        /// Determines whether a character is a digit.
        /// </summary>
        /// <param name="c">The character to examine.</param>
        private static bool IsDigit(char c)
        {
            return c >= '0' && c <= '9';
        }

        #region IComparer<string> Members

        /// <summary>
        /// Compares two strings by using numeric sorting.
        /// </summary>
        /// <param name="strA">The first string to comare.</param>
        /// <param name="strB">The second string to compare.</param>
        /// <returns></returns>
        public int Compare(string strA, string strB)
        {
            // indexes to travel
            int iA = 0, iB = 0;

            // lastCmp is used to cache the return value of comparing non-numeric text
            // at the end of strings.
            int lastCmp = 0;

            // Holds the first differing digit between two equal-length digit runs. That digit
            // decides the result only when both runs have the same length.
            int lastcase = 0;

            while (iA < strA.Length && iB < strB.Length)
            {
                bool isDigitA = IsDigit(strA[iA]);
                bool isDigitB = IsDigit(strB[iB]);

                if (isDigitA != isDigitB)//どちらか一方が数値でないとき
                {
                    //一番初めの文字が数値でない場合は、大文字小文字を区別しない
                    if (iA == 0 && iB == 0)
                    {
                        // When the very first characters differ in kind, the whole strings are
                        // compared culture-aware and case-insensitive, instead of putting the
                        // digit first. So "1a" against "b" is a plain string comparison.
                        return string.Compare(strA, strB, StringComparison.CurrentCultureIgnoreCase);
                    }
                    // Different types of digit. The digit should be put in front.
                    return (isDigitA) ? -1 : 1;
                }
                else if (!isDigitA && !isDigitB)//どちらも数値でないとき
                {
                    // Non-digit text. Compare till the next digit.
                    int iAEnd = iA + 1, iBEnd = iB + 1;

                    while (iAEnd < strA.Length && !IsDigit(strA[iAEnd])) iAEnd++;
                    while (iBEnd < strB.Length && !IsDigit(strB[iBEnd])) iBEnd++;

                    // what we compare first is text (not digit)
                    // here's the place where we lost 2 invocations comparing performance.
                    int cmp = string.Compare(strA.Substring(iA, iAEnd - iA), strB.Substring(iB, iBEnd - iB), StringComparison.CurrentCultureIgnoreCase);
                    if (cmp != 0) // if we get the answer, just return
                        return cmp;

                    // If they are the same, compare numeric and text in turn.
                    iA = iAEnd;
                    iB = iBEnd;
                }
                else
                {
                    //************
                    //* ここでは両方とも数値の場合の処理 *
                    //************
                    bool nzStartA = false, nzStartB = false;

                    //先頭の0をスルーするif文
                    do
                    {
                        // Check leading zero.
                        if (strA[iA] != '0')
                            nzStartA = true;
                        else
                            iA++;

                        // Skips leading zeros but stops on the last one, so "0" and "00" keep a
                        // digit to look at.
                        if (!nzStartA && iA < strA.Length && IsDigit(strA[iA]))
                            continue;
                        else
                            break;
                    } while (true);

                    do
                    {
                        // Check leading zero.
                        if (strB[iB] != '0')
                            nzStartB = true;
                        else
                            iB++;

                        // B's leading zeros are skipped the same way, independently of A.
                        if (!nzStartB && iB < strB.Length && IsDigit(strB[iB]))
                            continue;
                        else
                            break;
                    } while (true);

                    //どちらかが0で始まっているとき
                    if (nzStartA != nzStartB) // one of them starts with zero
                    {
                        //負の数は0で始まらないことを考えると下のreturnは順番の比較
                        return (nzStartA) ? 1 : -1;
                    }
                    else if (nzStartA) // Both start with non-zero. Comparing char by char.
                    {
                        // Reset for each digit run so that an earlier run cannot leak its result
                        // into this one.
                        lastcase = 0;
                        while ((iA < strA.Length && IsDigit(strA[iA])) && (iB < strB.Length && IsDigit(strB[iB])))
                        {
                            //最初の不一致が見つかったとき
                            if (strA[iA] != strB[iB] && lastcase == 0)
                            {
                                lastcase = (strA[iA] < strB[iB]) ? -1 : 1;
                            }
                            iA++; iB++;
                        }

                        bool moreDigitA = (iA < strA.Length && IsDigit(strA[iA]));
                        isDigitA = moreDigitA;
                        bool moreDigitB = (iB < strB.Length && IsDigit(strB[iB]));
                        isDigitB = moreDigitB;

                        //どちらかが数値ではなかったとき
                        if (moreDigitA != moreDigitB) // one of them has more digits.
                        {
                            // Longer digit run means a larger value: "X100" sorts after "X99"
                            // whatever digit comes first.
                            return (moreDigitA) ? 1 : -1;
                        }
                        else
                        {
                            if (lastcase != 0) // Return the comparing result immediately if it is nonzero
                                return lastcase;
                        }
                        // else if (lastCmp == 0) continue on and check the next character.
                        // else the comparing result has been determined unless the numbers are the same.
                    }

                    // just check them digit by digit.
                    if (iA != iB && lastCmp == 0) lastCmp = (iA > iB) ? -1 : 1;
                }
            }
            // The string with characters left over sorts after the other; for example "X1A" sorts
            // after "X1".
            if (iA < strA.Length || iB < strB.Length)
                return (iA < strA.Length) ? 1 : -1;
            else if (lastCmp != 0)
                return lastCmp;
            else
                return 0;
        }

        #endregion
    }
}
