/*
 * SetArabic changes the given Text in place and returns that same object. After ArabicFixer.Fix,
 * ReverseText reads line starts from the Text's cachedTextGenerator, so the fixed string must
 * already be assigned before it runs; alignment is set last from align. Empty text and other
 * languages skip every step.
 */
using UnityEngine;
using UnityEngine.UI;
using ArabicSupport;

/// <summary>
/// Shapes Arabic text and reverses the order of its lines; this only applies when language index 1
/// is active.
/// </summary>
public class ArabicTextMgr : Manager<ArabicTextMgr>
{
    public Text SetArabic(Text myText, int align = ARABIC_TEXT_TYPE.MSG)
    {
        if (Manager<StringMgr>.GetInstance().nLangIndex != 1)
            return myText;

        if (myText.text != string.Empty)
        {
            myText.text = ArabicFixer.Fix(myText.text);
            myText.text = ReverseText(myText);

            // MSG aligns right, a literal 1 left and TITLE centre; any other value keeps the
            // current alignment.
            if (align == ARABIC_TEXT_TYPE.MSG)
                myText.alignment = TextAnchor.UpperRight;
            else if (align == 1)
                myText.alignment = TextAnchor.UpperLeft;

            if (align == ARABIC_TEXT_TYPE.TITLE)
                myText.alignment = TextAnchor.UpperCenter;
        }

        return myText;
    }

    public string ReverseText(Text myText)
    {
        // Forces a layout pass so cachedTextGenerator describes the text just set rather than an
        // older layout.
        Canvas.ForceUpdateCanvases();
        if (myText.cachedTextGenerator.lines.Count < 2)
            return myText.text;

        string[] originalText = new string[myText.cachedTextGenerator.lines.Count];

        string[] line;
        line = new string[myText.cachedTextGenerator.lines.Count];

        for (int i = 0; i < myText.cachedTextGenerator.lines.Count; i++)
        {
            int startIndex = myText.cachedTextGenerator.lines[i].startCharIdx;
            // A line runs from its own start to the next line's start, the last one to the end of
            // the text. Example: "abcdef" wrapped at index 4 gives "abcd" and "ef", returned as
            // "ef\nabcd".
            int endIndex = (i == myText.cachedTextGenerator.lines.Count - 1) ? myText.text.Length : myText.cachedTextGenerator.lines[i + 1].startCharIdx;
            int length = endIndex - startIndex;

            if (i == 0)
            {
                originalText[i] = myText.text.Substring(startIndex, length);
            }
            else
            {
                originalText[i] = myText.text.Substring(startIndex, length);
            }
        }

        // Every line is kept, in reverse order: the last line comes first.
        for (int i = 0; i < line.Length; i++)
            line[i] = originalText[line.Length - 1 - i];

        return string.Join("\n", line);
    }
}
