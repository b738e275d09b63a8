// Stand-in for TextMeshPro's TMP_InputValidator: the base class of the input validators in
// src/TMPro. An input field hands each typed character to Validate.
namespace TMPro
{
    public abstract class TMP_InputValidator : UnityEngine.ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
