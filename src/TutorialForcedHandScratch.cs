/*
 * Distinct hand type adding nothing to TutorialForcedHand's behaviour.
 */
using UnityEngine;

public class TutorialForcedHandScratch : TutorialForcedHand {}
