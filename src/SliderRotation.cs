/*
 * Takes one float and writes its negation into the speed field of six RodRotation components
 * referenced from the Inspector, so all of them change together.
 */
using UnityEngine;

public class SliderRotation : MonoBehaviour
{
    [SerializeField] private RodRotation rodRotation;
    [SerializeField] private RodRotation rodRotation_Tire;
    [SerializeField] private RodRotation rodRotation_Walk;
    [SerializeField] private RodRotation rodRotation_Button;
    [SerializeField] private RodRotation rodRotation_Button_Tire;
    [SerializeField] private RodRotation rodRotation_Button_Walk;

    public void ChageRotateSpeed(float value)
    {
        // The value is negated, so 2 sets each speed to -2; an unassigned reference throws on its
        // line and leaves the earlier ones already updated.
        rodRotation.speed = -value;
        rodRotation_Tire.speed = -value;
        rodRotation_Walk.speed = -value; 
        rodRotation_Button.speed = -value;
        rodRotation_Button_Tire.speed = -value;
        rodRotation_Button_Walk.speed = -value;

    }
}
