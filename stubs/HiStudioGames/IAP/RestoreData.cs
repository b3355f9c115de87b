// Stands in for the HiStudioGames SDK: what a restore found.
using System.Collections.Generic;

namespace HiStudioGames.IAP
{
    public class RestoreData
    {
        public RestoreResult ret;
        public List<string> IAPKeys;
    }
}
