/*
 * Samples keyboard and mouse into fields the player code reads. Movement axes and mouse deltas are
 * overwritten on each read, while the button flags are only set to true here and cleared by
 * InputEnd. Update reads every frame, and Controller.FixedUpdate reads once more and then calls
 * InputEnd, so a press in any frame stays visible until the next physics step has used it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inputs : MonoBehaviour
{
    public Vector2 inputKeys;
    public Vector2 inputMouse;

    /// <summary>
    /// Each action may list several keys, and any one of them sets its flags.
    /// </summary>
    public List<KeyCode> KeyJump = new List<KeyCode>{KeyCode.Space};
    public bool JumpDown;
    public bool Jump;
    public bool JumpUp;

    public List<KeyCode> KeyShift = new List<KeyCode>{KeyCode.LeftShift, KeyCode.RightShift};
    public bool ShiftDown;
    public bool Shift;
    public bool ShiftUp;

    public List<KeyCode> KeyReset = new List<KeyCode>{KeyCode.R};
    public bool ResetDown;
    public bool Reset;
    public bool ResetUp;

    public Inputs()
    {
        inputKeys = Vector2.zero;
        inputMouse = Vector2.zero;
    }
    
    void Update()
    {
        InputRead();
    }

    void FixedUpdate()
    {
    }

    public void InputRead()
    {
        // Raw axes skip input smoothing, so keyboard values are -1, 0 or 1.
        inputKeys = new Vector2 (Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
        inputKeys.x = Input.GetAxisRaw ("Horizontal");
        inputKeys.y = Input.GetAxisRaw ("Vertical");
        
        // Mouse axes hold the movement since the last frame, not a position.
        inputMouse.x = Input.GetAxis ("Mouse X");
        inputMouse.y = Input.GetAxis ("Mouse Y");

        // GetKeyDown and GetKeyUp are true only in the frame of the change, which is why they are
        // latched until InputEnd.
        for(int i = 0; i < KeyJump.Count; i++)
        {
            if(Input.GetKeyDown(KeyJump[i]))
            {
                JumpDown = true;
            }
            if(Input.GetKey(KeyJump[i]))
            {
                Jump = true;
            }
            if(Input.GetKeyUp(KeyJump[i]))
            {
                JumpUp = true;
            }
        }
        for(int i = 0; i < KeyShift.Count; i++)
        {
            if(Input.GetKeyDown(KeyShift[i]))
            {
                ShiftDown = true;
            }
            if(Input.GetKey(KeyShift[i]))
            {
                Shift = true;
            }
            if(Input.GetKeyUp(KeyShift[i]))
            {
                ShiftUp = true;
            }
        }
        for(int i = 0; i < KeyReset.Count; i++)
        {
            if(Input.GetKeyDown(KeyReset[i]))
            {
                ResetDown = true;
            }
            if(Input.GetKey(KeyReset[i]))
            {
                Reset = true;
            }
            if(Input.GetKeyUp(KeyReset[i]))
            {
                ResetUp = true;
            }
        }
    }

    public void InputEnd()
    {
        JumpDown = false;
        Jump = false;
        JumpUp = false;

        ShiftDown = false;
        Shift = false;
        ShiftUp = false;

        ResetDown = false;
        Reset = false;
        ResetUp = false;
    }
}
