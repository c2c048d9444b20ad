using UnityEngine;
using WelreNo;

public class BuildingsCapture : Capture {
} // class BuildingsCapture
