//This stands in for TextMeshPro: a text on the screen is a plain holder of its string
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }
}
