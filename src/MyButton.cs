/*
 * Pairs a Button with its Text label so DialogManager can relabel and rewire it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MyButton : MonoBehaviour
{

    public Text buttonText;
    public Button button;

    public void setText(string text)
    {
        buttonText.text = text;
    }
}
