/*
 * Holds one tag read as the Impinj reader builds it from a report: the hex EPC, the antenna and a
 * distance value that is the parsed peak RSSI, set once and then only read.
 */
using System;

namespace Fensanix
{
    class TagData
    {
        String tagID;
        int antennaID;
        int scanDistance;

        internal TagData(String tagID, int antennaID, int scanDistance){
            this.tagID = tagID;
            this.antennaID = antennaID;
            this.scanDistance = scanDistance;
        }

        internal String getTagID(){
            return tagID;
        }

        internal int getAntennaID(){
            return antennaID;
        }

        internal int getScanDistance()
        {
            return scanDistance;
        }



    }
}
