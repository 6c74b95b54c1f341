/*
 * Holds the state of the on-screen controls as public flags set by the button handlers.
 * PlayerController reads the left and right flags each physics step and clears m_JumpDown when it
 * handles a jump.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInput : MonoBehaviour
{
    public bool m_LeftDown;
    public bool m_RightDown;
    public bool m_JumpDown;
    public int m_DownButtonNum;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void LeftButtonDown()
    {
        this.m_LeftDown = true;
    }
    public void RightButtonDown()
    {
        this.m_RightDown = true;
    }
    public void JumpButtonDown()
    {
        this.m_JumpDown = true;
    }

    public void LeftButtonUp()
    {
        this.m_LeftDown = false;
    }
    public void RightButtonUp()
    {
        this.m_RightDown = false;
    }

    public void JumpButtonUp()
    {
        this.m_JumpDown = false;
    }

    public void ButtonDown()
    {
        // Changes by one per call, so it counts held buttons only if each down is matched by an
        // up.
        this.m_DownButtonNum += 1;
    }

    public void ButtonUp()
    {
        this.m_DownButtonNum -= 1;
    }
}
