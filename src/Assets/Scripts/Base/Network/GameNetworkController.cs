/*
 * Sends the player's game actions to the server and keeps the local player state in step with the
 * replies. Each request method first checks that UserController is initialized, plus any limit it
 * can judge locally, and reports a failure by passing a short code string to onError without
 * sending anything. It then builds a parameter set that always holds socialId and gameId, turns it
 * into a URL with PathGenerator and sends it through NetworkRequestHelper. The reply arrives
 * later, from a coroutine, and goes into NetworkModel.Update before onComplete runs.
 * BuyPremiumCurrency is the exception: it starts an in-app purchase instead of a server call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Assets.Scripts.Base.Network;
using UnityEngine;

namespace Assets.Scripts.Base.Network
{
    public static class GameNetworkController
    {
        /// <summary>
        /// Read from the shared NetworkModel on every access, so a change after an Update shows up
        /// in the next request.
        /// </summary>
        public static string GameId
        {
            get { return UserController.NetworkModel.GameId; }
        }

        public static string SocialId
        {
            get { return UserController.NetworkModel.SocialId; }
        }

        /// <summary>
        /// Asks the server to start the given level, either fresh or from a save, and applies the
        /// returned player state.
        /// </summary>
        public static void StartCheckpoint(int level, bool fromSave, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            // A player with zero or negative lives is refused before any request, with the code
            // "InsufficientLives".
            if (UserController.NetworkModel.Lives < 1)
            {
                if (onError != null) onError("InsufficientLives");
                return;
            }
            string url = "Api/Game/StartCheckpoint";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"level", level.ToString(CultureInfo.InvariantCulture)},
                {"fromSave", fromSave.ToString(CultureInfo.InvariantCulture)},
                {"gameId", GameId}
            };

            // PathGenerator adds the api parameter and the base address; these values go into the
            // query string as they are.
            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    // The raw reply text is handed to the model before onComplete, so a caller
                    // reading NetworkModel in onComplete sees the updated values.
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Sends the tutorial progress value to the server. Apart from the initialization check,
        /// nothing is validated locally.
        /// </summary>
        public static void SetTutorialState(int state, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            string url = "Api/Game/SetTutorialState";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"gameId", GameId},
                {"state", state.ToString("D")}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Reports the end of a game. This is the only request here sent as a POST, with its values
        /// in the form body and not in the URL.
        /// </summary>
        public static void CompleteGame(bool result, int money, int experience, float time, string weapons, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            // The URL holds only the api query parameter that PathGenerator adds, because the
            // other values go in the body.
            var url = PathGenerator.Path("Api/Game/CompleteGame");

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"gameId", GameId},
                {"result", result ? "1" : "0"},
                {"money", money.ToString("D")},
                {"experience", experience.ToString("D")},
                {"time", ((int)time).ToString("D")},
                {"weapons", weapons}
            };

            NetworkRequestHelper.Post(url, parameters,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Buys an item used during play. Only the initialization check is done locally, so price
        /// and ownership are left to the server.
        /// </summary>
        public static void BuyGameplayItem(int itemId, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            string url = "Api/Game/BuyGameplayItem";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"itemId", itemId.ToString(CultureInfo.InvariantCulture)},
                {"gameId", GameId}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Buys lives with the given store item id. A count of 99 or more is refused locally with
        /// "MaxLives".
        /// </summary>
        public static void BuyLives(int itemId, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            // The check uses the current count only, so a player at 98 can still send a purchase.
            if (UserController.NetworkModel.Lives >= 99)
            {
                if (onError != null) onError("MaxLives");
                return;
            }
            string url = "Api/Game/BuyLives";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"itemId", itemId.ToString("D")},
                {"gameId", GameId}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Buys the coin magnet, which the local model treats as a single owned flag.
        /// </summary>
        public static void BuyCoinMagnet(Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            // A player already holding the flag gets "CoinMagnetAlreadyOwned", and no request is
            // sent.
            if (UserController.NetworkModel.CoinMagnet)
            {
                if (onError != null) onError("CoinMagnetAlreadyOwned");
                return;
            }
            string url = "Api/Game/BuyCoinMagnet";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"gameId", GameId}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Buys coins with the given item id. There is no local limit, so any cap is up to the
        /// server.
        /// </summary>
        public static void BuyCoins(int itemId, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            string url = "Api/Game/BuyCoins";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"itemId", itemId.ToString("D")},
                {"gameId", GameId}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Buys extra health, another single owned flag in the model.
        /// </summary>
        public static void BuyExtraHealth(Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            // An owner of the flag gets "ExtraHealthAlreadyOwned" and nothing is sent.
            if (UserController.NetworkModel.ExtraHealth)
            {
                if (onError != null) onError("ExtraHealthAlreadyOwned");
                return;
            }
            string url = "Api/Game/BuyExtraHealth";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"gameId", GameId}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Buys premium bombs. A count of 99 or more is refused locally with "MaxBombs".
        /// </summary>
        public static void BuyPremiumBombs(int itemId, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            if (UserController.NetworkModel.Bombs >= 99)
            {
                if (onError != null) onError("MaxBombs");
                return;
            }
            string url = "Api/Game/BuyPremiumBombs";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"itemId", itemId.ToString("D")},
                {"gameId", GameId}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Reports a premium bomb used in the given mission at the given time, calling the
        /// UsePremiumBomb endpoint.
        /// </summary>
        public static void SpendPremiumBobms(int mission, int time, Action onComplete = null, Action<string> onError = null)
        {
            if (!UserController.Initialized)
            {
                if (onError != null) onError("UserControllerNotInitialized");
                return;
            }
            if (UserController.NetworkModel.Bombs < 0)
            {
                if (onError != null) onError("InsufficientBombs");
                return;
            }
            string url = "Api/Game/UsePremiumBomb";

            var parameters = new Dictionary<string, string>()
            {
                {"socialId", SocialId},
                {"gameId", GameId},
                {"mission", mission.ToString("D")},
                {"time", time.ToString("D")}
            };

            var path = PathGenerator.Path(url, parameters);
            NetworkRequestHelper.Get(path,
                answer =>
                {
                    UserController.NetworkModel.Update(answer);
                    if (onComplete != null) onComplete();
                },
                error => { if (onError != null) onError(error.Error); });
        }

        /// <summary>
        /// Starts a store purchase for an in-app product code. It takes no callbacks, so nothing in
        /// this method reports whether the purchase succeeded.
        /// </summary>
        public static void BuyPremiumCurrency(string iapCode)
        {
            // When the in-app billing layer is not ready, the player sees a translated notice, and
            // nothing else happens.
            if (InitGame.SoomlaInitialized)
            {
                if (!UserController.Initialized)
                {
                    // Billing is ready but the user state is missing: an error box is shown, and
                    // its OK button quits the application.
                    MessageBox.ShowTranslatedWindow("Error_UnexpectedError", "MessageBox_ExitButton")
                        .GetComponent<MessageBox>().OnOkButtonClick += Application.Quit;
                    return;
                }

                var inapp = InitGame.Instance.Inapp;
                // From here the purchase is handled by the in-app object held by InitGame.
                inapp.initialize_purchise(iapCode);
            }
            else
            {
                MessageBox.ShowTranslatedWindow("GoodiesShop_IabNotReady", "MessageBox_CloseButton");
            }
        }
    }
}
