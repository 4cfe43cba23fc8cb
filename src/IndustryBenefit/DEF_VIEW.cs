/*
 * Declares an empty class, DEF_VIEW, with no constants or members.
 */
using UnityEngine;

namespace IndustryBenefit
{
    class DEF_VIEW
    {
    }
}
