/*
 * Holds an area's code and its description as two settable strings.
 */
using System;

namespace GALMEZA.Service
{
    public class Area
    {
        public String AreaCode { get; set; }
        public String AreaDesc { get; set; }
    }
}
