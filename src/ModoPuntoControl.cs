/*
 * Declares three enum values, Libre, Alineado and Espejo, numbered from zero.
 */
using UnityEngine;

    public enum ModoPuntoControl {
        Libre,
        Alineado,
        Espejo
    }
