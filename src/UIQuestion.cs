/*
 * Yes/no dialog that returns to the previous panel and then passes the answer to the handler, if
 * one is set.
 */
using System;

using UnityEngine;

public class UIQuestion : MonoBehaviour {
    public Action<bool> handler;
    public UILabel title;
    public UILabel text;
    public UIPanel prev;
    public bool dontCloseOnAgree;

    public void Yes() {
        press(true);
    }

    public void No() {
        press(false);
    }

    private void press(bool res) {
        // The panel stays open only for a yes answer when dontCloseOnAgree is set. A no answer
        // always closes it.
        if (!dontCloseOnAgree || !res) {
            UI.instance.ShowPanel(prev);
        }
        if (handler != null) {
            handler(res);
        }
    }
}
