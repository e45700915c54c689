/*
 * The OK button runs the request call first and then closes the dialog through the base close
 * handler.
 */
using UnityEngine;

public class ReviewDialog : DialogBase
{
    public void OnClickOkButton()
    {        
        ReviewRequest.Request();
        OnTouchCloseButton();
    }
}
