/*
 * Names four building kinds; values run from zero in declared order.
 */
using UnityEngine;

public enum buildings {EdificioComedal, TorreDeLaExperiencia, MolinoDeViento, MejoresArmaduras}
