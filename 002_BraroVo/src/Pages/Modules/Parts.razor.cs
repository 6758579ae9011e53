/*
 * Drives a vehicle parts page. Once a cascaded search result has a version and a year, it loads
 * the vehicle's part sets and any open revision saved for the plate. The user then drills from set
 * to nickname to parts, or searches by text. Listing parts also fetches marketplace offers for
 * each maker and part number pair in the background and caches them in mercadoLivreQueries, where
 * the offer popup and the modal read them. Picked parts collect in SelectedParts, which can be
 * shared as text or saved as a budget revision. Each search entry point cancels stopSearch so that
 * a running offer loop stops, and most user actions post an analytics event through the API.
 */
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using BraroVo.Helper;
using BraroVo.Models;
using BraroVo.Models.BudgetingModels;
using BraroVo.Models.GoogleAnalytics;
using BraroVo.Models.ObvavoApi;
using BraroVo.Models.Themes;
using BraroVo.Services;
using BraroVo.Shared;
using BraroVo.Shared.Components;
using Revision = BraroVo.Models.BudgetingModels.Revision;
using RevisionPart = BraroVo.Models.BudgetingModels.RevisionPart;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace BraroVo.Pages.Modules
{
    public partial class Parts : ComponentBase, IDisposable
    {
        private ModalMercadoLivre modalMercadoLivre;
        private MercadoLivreResult mercadoLivreResult;
        /// <summary>
        /// Cache of marketplace answers keyed by Maker and PartNumber. HandleParts adds one entry
        /// for each pair not yet present and OpenPopupCheapestOffer reads from it. Entries are
        /// never removed, so they outlive nickname changes.
        /// </summary>
        private List<MercadoLivreQuery> mercadoLivreQueries = new();
        /// <summary>
        /// The cheapest filtered marketplace result for the part last clicked.
        /// The offer popup is rendered only while this is not null.
        /// </summary>
        private Models.Result cheapestOffer;
        /// <summary>
        /// Holds the clicked part while OpenPopupCheapestOffer looks up its offer, and is cleared
        /// before that method's analytics call.
        /// </summary>
        private AftermarketPart itemLoading;
        private AftermarketParts aftermarketParts;
        /// <summary>
        /// Matches from a text search. HandlePartsBySelection and HandleParts set it back to null
        /// once a match is applied or parts are loaded.
        /// </summary>
        private NicknameMatchs NicknameMatch;
        /// <summary>
        /// OnAfterRenderAsync replaces this when a budget exists for the plate. An Id of 0 is what
        /// makes SaveRevision insert a new budget.
        /// </summary>
        Budget Budget = new();
        Revision Revision = new();

        /// <summary>
        /// Inline style strings. The toggles compare against the exact text "display:none", so any
        /// other value counts as shown and the next toggle hides it.
        /// </summary>
        private string modalInfos = "display:none";
        private string popupMercadoLivre = "display:none";

        public string partsToSearch = string.Empty;
        /// <summary>
        /// JSON that ShareToWhatsApp last built and sent as analytics detail.
        /// </summary>
        public string partsToAnalytics = string.Empty;

        [Inject]
        private ApplicationInfo info { get; set; }

        [Inject]
        private ThemeState themeState { get; set; }

        [Inject]
        private IFirebaseAnalyticsService firebase { get; set; }

        [Inject]
        private ILocalStorageService localStorage { get; set; }

        [Inject]
        private NavigationManager navigator { get; set; }

        [Inject]
        private CepApiService cep { get; set; }

        [Inject]
        private JavaScriptWrapper js { get; set; }

        [Inject]
        private ObvavoApiService api { get; set; }

        [CascadingParameter]
        public Popup popup { get; set; }

        [CascadingParameter]
        public SearchStatus SearchStatus { get; set; }

        [CascadingParameter]
        public FullResult searchResult { get; set; }

        /// <summary>
        /// Overwritten from the API on the first load. When it is true, no sets, token or budgets
        /// are loaded.
        /// </summary>
        [Parameter]
        public bool IsDefaultVersion { get; set; }

        /// <summary>
        /// Parts picked for sharing and saving. The set uses AftermarketPart equality, so adding an
        /// equal part again keeps one entry. It is seeded from the last open revision only while it
        /// is still empty.
        /// </summary>
        HashSet<AftermarketPart> SelectedParts = new HashSet<AftermarketPart>();
        /// <summary>
        /// Cancels the current search source so that an offer loop still running in HandleParts
        /// stops when the page is torn down.
        /// </summary>
        public void Dispose()
        {
            stopSearch.Cancel();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Loading runs once. Because rendered is set only when the search result has a version
            // and a year, every render before that shows the indicator and tries again.
            if (rendered) return;
            await js.ShowLoading();
            if (searchResult?.VehicleData?.VersionId > 0 && searchResult.Year > 0)
            {
                // Set before the awaits, so renders triggered while loading cannot start a second
                // load.
                rendered = true;

                IsDefaultVersion = await api.IsDefaultVersion(searchResult.VehicleData.VersionId);

                // For a default version the page stops here, and vehicleToken stays null.
                if (IsDefaultVersion)
                {
                    await js.HideLoading();
                    StateHasChanged();
                    return;
                }

                // Every later parts, nicknames and search request uses this token. While it is
                // null, HandleParts and HandlePartsByDescription show the "not registered" popup
                // instead.
                var vehicleTokenAccess = await api.GetVehicleToken(searchResult.VehicleData.VersionId, searchResult.Year.Value);
                vehicleToken = vehicleTokenAccess.Token;
                var sets = await api.GetSets(vehicleToken);
                // Keys are set Ids as strings, which HandleNicknames parses back to int from
                // Selection.Key.
                this.sets = sets.ToDictionary(x => x.Id.ToString(), x => x.Description);
                // Fetches every budget (page 0, size int.MaxValue) and matches the plate in
                // memory. The first match wins.
                var budgets = await api.GetListBudget(0, int.MaxValue);
                var budget = budgets.FirstOrDefault(b => b.Plate == searchResult.DenatranData.Plate);

                if (budget != null && budget.Revisions != null && budget.Revisions.Any())
                {
                    this.Budget = budget;
                    var lastRevision = await api.GetLastRevisionOpen(budget.Id);

                    Revision = lastRevision;

                    // Revision parts are rebuilt as AftermarketPart so they can be listed and
                    // saved again. PartId maps to Id, OriginalMaker to Maker and OriginalPrice to
                    // Price, the reverse of the mapping in SaveRevision.
                    if (lastRevision?.RevisionParts != null && lastRevision.RevisionParts.Any() && !SelectedParts.Any())
                    {
                        foreach (var rp in lastRevision.RevisionParts)
                        {
                            SelectedParts.Add(new AftermarketPart() { Id = rp.PartId, Amount = rp.Amount, Description = rp.Description, Maker = rp.OriginalMaker, PartNumber = rp.PartNumber, Price = rp.OriginalPrice });
                        }
                        // OpenListParts is a one-shot request to open the list. It is cleared
                        // after use so the list does not reopen.
                        if (SearchStatus.OpenListParts)
                        {
                            show = true;
                            SearchStatus.OpenListParts = false;
                        }
                    }
                }

                await js.HideLoading();
                StateHasChanged();
            }
        }

        /// <summary>
        /// Returns "sem juros" when the instalment total, quantity times amount, is at most the
        /// cash price plus 0.11 (for rounding); otherwise it returns an empty string.
        /// </summary>
        private string GetInstalments(Models.Result result)
        {
            var quantity = result.Installments.Quantity;
            var amount = result.Installments.Amount;
            // For example, 10 x 10.01 = 100.10 against a price of 100.00, whose limit is 100.11,
            // so it is shown as interest-free. 10 x 10.02 = 100.20 is not.
            var total = quantity * amount;
            var priceCalc = result.Price + 0.11m;

            if (total <= priceCalc)
            {
                return "sem juros";
            }
            return "";
        }

        /// <summary>
        /// Only re-renders the page. Callers use it to refresh after they change shared state.
        /// </summary>
        public async Task listUpdated()
        {
            this.StateHasChanged();
        }

        private void ShowModalInfos()
        {
            if(modalInfos == "display:none")
            {
                modalInfos = "position:absolute";
            }
            else
            {
                modalInfos = "display:none";
            }
        }
        private void PopupMercadoLivre()
        {
            if (popupMercadoLivre == "display:none")
            {
                popupMercadoLivre = "position:absolute";
            }
            else
            {
                popupMercadoLivre = "display:none";
            }
        }

        /// <summary>
        /// Flips whether ShareToWhatsApp prints each part's price or a blank line to fill in.
        /// </summary>
        private async Task RemovePrices()
        {
            if (!removePrices)
            {
                removePrices = true;
            }
            else
            {
                removePrices = false;
            }
        }

        /// <summary>
        /// Whether the selected-parts list is open. toggle flips it, and OnAfterRenderAsync opens
        /// it on request.
        /// </summary>
        bool show;

        /// <summary>
        /// True when version data has a maker and its model description does not contain "modelo"
        /// in any letter case. ModelDescription is read without a null check, so it must be set
        /// whenever MakerDescription is.
        /// </summary>
        private bool HasObvavoNonStandardModel()
        {
            return this.searchResult.VehicleData != null
                   && !string.IsNullOrWhiteSpace(this.searchResult.VehicleData.MakerDescription)
                   && !searchResult.VehicleData.ModelDescription.ToLower().Contains("modelo");
        }

        /// <summary>
        /// SaveRevision uses this as the second source of the vehicle description, after the
        /// version data.
        /// </summary>
        private bool HasFipe()
        {
            return this.searchResult.FipeData != null && this.searchResult.FipeData.MakerDescription != null;
        }

        /// <summary>
        /// True only after HandleNicknames has loaded nicknames for a set with a positive Id.
        /// </summary>
        bool selectedGroup;
        /// <summary>
        /// The current search's cancel source, shared by every search entry point. Each new search
        /// cancels it; HandleParts starts a source of its own and polls it while fetching
        /// marketplace offers.
        /// </summary>
        CancellationTokenSource stopSearch = new();
        bool rendered = false;
        string vehicleToken;

        /// <summary>
        /// Maker and part number of the part whose offer popup was opened last. OpenModalParts and
        /// GoToSeller read them, so OpenPopupCheapestOffer must run first.
        /// </summary>
        string partNumberSelect;
        string makerSelect;
        string maker;
        string partNumber;
        /// <summary>
        /// Name of the nickname last loaded by HandleParts, passed on to the offers modal.
        /// </summary>
        string nicknameSelected;
        string Query;
        bool removePrices;
        private SelectInput setsInput;
        private SelectInput partsInput;
        private Dictionary<string, string> sets;
        private Dictionary<string, string> nicknames;
        private Dictionary<string, string> dictPart;
        bool showModal;
        /// <summary>
        /// True when the selected part's maker equals the vehicle's maker. Throughout this code,
        /// that equality is what marks a part as genuine.
        /// </summary>
        bool isGenuine;
        byte[] img;
        /// <summary>
        /// Id of the nickname last loaded by HandleParts, sent with the offer analytics events and
        /// to the modal.
        /// </summary>
        int lastNicknameIdSelect;
        private RevisionPart parts;

        /// <summary>
        /// Loads the nicknames of a chosen set. A key of "0", a non-number or a negative Id clears
        /// them instead. In both cases the parts list and the text query are reset, and the parts
        /// selector is set back to "0" before anything else.
        /// </summary>
        async Task HandleNicknames(KeyValuePair<string, string> Selection, bool shouldHideLoading)
        {
            stopSearch.Cancel();
            await this.partsInput.SetSelectedValue("0");
            int setId;

            if (int.TryParse(Selection.Key, out setId) && setId > 0)
            {
                await js.ShowLoading();
                var nicknames = await this.api.GetNicknames(this.vehicleToken, setId);
                this.nicknames = nicknames.ToDictionary(x => x.Id.ToString(), x => x.Description);
                this.selectedGroup = true;
            }
            else
            {
                this.nicknames = null;
                this.selectedGroup = false;
            }
            this.aftermarketParts = null;
            this.Query = "";

            // HandlePartsBySelection passes false so that the indicator stays up while it also
            // loads the parts.
            if (shouldHideLoading)
            {
                await js.HideLoading();
            }
        }

        /// <summary>
        /// Applies a text-search match by running the same steps as the two selectors: select the
        /// set, load its nicknames, select the nickname, then load its parts. The nickname selector
        /// is filled by HandleNicknames, so it is set only after that call returns.
        /// </summary>
        async Task HandlePartsBySelection(NicknameMatch SelectedNickname)
        {
            stopSearch.Cancel();
            await js.ShowLoading();

            await setsInput.SetSelectedValue(SelectedNickname.SetId.ToString());
            await HandleNicknames(new KeyValuePair<string, string>(SelectedNickname.SetId.ToString(), ""), false);
            await partsInput.SetSelectedValue(SelectedNickname.Id.ToString());
            await HandleParts(new KeyValuePair<string, string>(SelectedNickname.Id.ToString(), SelectedNickname.Description), false);


            this.Query = "";
            this.NicknameMatch = null;
            // HandleParts is awaited, so the indicator hides only after its offer loop has
            // finished or been cancelled.
            await js.HideLoading();

        }

        /// <summary>
        /// Formats with Extensions.BrasilCulture as currency with two decimals. A null, zero or
        /// negative price shows "N/D".
        /// </summary>
        private string getPriceResult(Models.Result item)
        {
            if (item.Price > 0)
            {
                return string.Format(Extensions.BrasilCulture, "{0:c2}", item.Price);
            }
            return "N/D";
        }

        /// <summary>
        /// Same formatting as getPriceResult, for catalogue parts. A price that is not above zero
        /// shows "N/D".
        /// </summary>
        private string getPrice(AftermarketPart item)
        {
            if (item.Price > 0)
            {
                return string.Format(Extensions.BrasilCulture, "{0:c2}", item.Price);
            }
            return "N/D";
        }

        /// <summary>
        /// Loads the parts of a nickname: genuine parts first, labelled with the vehicle's maker,
        /// then aftermarket parts sorted by maker. It renders that list before fetching marketplace
        /// offers one part at a time. The loop checks its own token before each part, so choosing
        /// another nickname or searching ends it between requests.
        /// </summary>
        async Task HandleParts(KeyValuePair<string, string> Selection, bool shouldHideLoading)
        {
            stopSearch.Cancel();
            // Each call gets a fresh source. Keeping it in a local lets this loop check its own
            // token even after a newer call has replaced stopSearch.
            var search = stopSearch = new CancellationTokenSource();
            int nicknameId;
            // A key that is not an integer changes nothing else, though the earlier search has
            // already been cancelled.
            if (int.TryParse(Selection.Key, out nicknameId))
            {
                lastNicknameIdSelect = nicknameId;
                nicknameSelected = Selection.Value;
                await js.ShowLoading();
                this.aftermarketParts = new AftermarketParts(); //enables list appearance in case parts lack
                if (vehicleToken == null)
                {
                    popup.Open("Atenção!", "Peça não cadastrada.", "Este veículo não possui a peça cadastrada", "warning", PopStyle.Warning);
                    await js.HideLoading();
                    return;
                }

                var parts = await this.api.GetParts(vehicleToken, nicknameId);
                // Genuine parts take the vehicle's maker as Maker, which isGenuine, the analytics
                // and the share text later compare against.
                this.aftermarketParts.AddRange(parts.Select(x => new AftermarketPart() { Description = x.Description, PartNumber = x.PartNumber, Price = x.Price, Maker = searchResult.VehicleData.MakerDescription, Id = x.Id }));

                var aftermarketParts = await this.api.GetAftermarketParts(vehicleToken, nicknameId);
                this.aftermarketParts.AddRange(aftermarketParts.OrderBy(p=> p.Maker));



                if (shouldHideLoading)
                {
                    await js.HideLoading();
                }
                this.NicknameMatch = null;

                this.StateHasChanged();

                dictPart = new();
                // One Guid per call ties together the analytics events of every part looked up in
                // this run.
                Guid idGuid = Guid.NewGuid();
                foreach (var part in this.aftermarketParts)
                {
                    if (search.IsCancellationRequested)
                    {

                        this.StateHasChanged();
                        return;
                    }

                    // Only maker and part number pairs not already cached are requested, so
                    // revisiting a nickname makes no new lookups.
                    if (!mercadoLivreQueries.Any(x => x.PartNumber == part.PartNumber && x.Maker == part.Maker))
                    {
                        // The query is the maker, a space, then the part number; for example,
                        // maker "X" and number "123" give "X 123".
                        var mercadolivre = await this.api.GetMercadoLivre(part.Maker + " " + part.PartNumber);

                        var mercadoLivreQuery = new MercadoLivreQuery
                        {
                            Maker = part.Maker,
                            PartNumber = part.PartNumber,
                            MercadoLivre = mercadolivre
                        };

                        // FilterResults narrows the answer to listings that match this part. The
                        // analytics count and flag come from this filtered set, while the cache
                        // keeps the unfiltered answer.
                        IEnumerable<Models.Result> results = mercadolivre.Results.Where(x => x.FilterResults(part.PartNumber, part.Maker));

                        await api.CreateAnalytic(new Analytic
                        {
                            ActionTypeId = 3,
                            Detail = new
                            {
                                Screen = "parts",
                                Event = "meli",
                                ObvavoReference = searchResult.ObvavoId,
                                Year = searchResult.Year,
                                NicknameId = nicknameId,
                                Partnumber = part.PartNumber,
                                Maker = part.Maker,
                                HasResult = results.Any(),
                                Count = results.Count(),
                                IsOriginal = part.Maker == searchResult.VehicleData.MakerDescription,
                                idGuid = idGuid
                            }.ToJson()
                        });


                        mercadoLivreQueries?.Add(mercadoLivreQuery);
                        // Re-renders after each new cache entry, so the page reflects offers as
                        // they arrive.
                        this.StateHasChanged();

                    }
                }

            }
        }

        /// <summary>
        /// Searches parts by free text. Matches go to NicknameMatch for the user to pick, and the
        /// set selector and nickname list are cleared. A missing token, no matches or an empty
        /// query open the same "not registered" popup. Only the empty query also logs an analytics
        /// event.
        /// </summary>
        private async Task HandlePartsByDescription()
        {
            stopSearch.Cancel();

            if (!string.IsNullOrWhiteSpace(Query))
            {
                await js.ShowLoading();
                if (vehicleToken == null)
                {
                    popup.Open("Atenção!", "Peça não cadastrada.", "Este veículo não possui a peça cadastrada", "warning", PopStyle.Warning);
                    await js.HideLoading();
                    return;
                }

                NicknameMatch = await api.SearchParts(vehicleToken, Query);
                if (NicknameMatch == null || !NicknameMatch.Any())
                {
                    popup.Open("Atenção!", "Peça não cadastrada.", "Este veículo não possui a peça cadastrada", "warning", PopStyle.Warning);
                    await js.HideLoading();
                }
                else
                {
                    setsInput.Clear();
                    nicknames = null;
                }
                aftermarketParts = null;
                this.StateHasChanged();
                await js.HideLoading();
            }
            else
            {
                popup.Open("Atenção!", "Peça não cadastrada.", "Este veículo não possui a peça cadastrada", "warning", PopStyle.Warning);
                await js.HideLoading();
                await api.CreateAnalytic(new Analytic
                {
                    ActionTypeId = 14,
                    Detail = new
                    {
                        Screen = "parts_shared",
                        Event = "wrong_parts_not_registered",
                    }
                    .ToJson()
                });
            }
        }

        /// <summary>
        /// Builds a plain-text list of the selected parts and hands it to js.Share. An empty
        /// selection does nothing. Genuine parts are labelled "Partnumber" and others "Código".
        /// With removePrices set, each price becomes a blank line. The same parts, without prices,
        /// are serialized and sent as analytics.
        /// </summary>
        async Task ShareToWhatsApp()
        {
            if (SelectedParts.Count == 0)
            {
                return;
            }

            Share share = new Share()
            {
                Screen = "parts_shared",
                sharedParts = new List<PartsShare>()
            };

            string textToShare = $"Olá!\nAbaixo, apresentamos a sua lista de peças, de acordo com a pesquisa realizada no Teltezo:\n";
            textToShare += "\n";
            textToShare += "Marca: " + searchResult.DenatranData.Maker + "\n";
            textToShare += "Modelo: " + searchResult.DenatranModel + "\n";
            textToShare += $"Ano: {searchResult.DenatranData.YearModel}\n";
            textToShare += "Descrição: " + searchResult.DenatranData.Model + "\n";
            textToShare += "_________________________\n";
            textToShare += "\n";

            foreach (var item in SelectedParts)
            {
                textToShare += "Marca: " + item.Maker + "\n";
                textToShare += "Descrição: " + item.Description + "\n";
                if (item.Maker == searchResult.VehicleData.MakerDescription) {
                    textToShare += "Partnumber: " + item.PartNumber + "\n";                    
                } else
                {
                    textToShare += "Código: " + item.PartNumber + "\n";
                }
                if  (removePrices)
                {
                    textToShare += "R$ ";
                    textToShare += "_______________\n";
                    textToShare += "\n";
                } else
                {
                    textToShare += "R$ ";
                    // The price is interpolated with the current culture's default number format,
                    // not the currency format that getPrice uses.
                    textToShare += $"{item.Price}\n";
                    textToShare += "\n";
                }
                share.sharedParts.Add(new PartsShare { Maker = item.Maker, PartNumber = item.PartNumber, Description = item.Description });
            }

            // Relaxed escaping keeps non-ASCII characters in makers and descriptions unescaped in
            // the stored JSON.
            var options = new System.Text.Json.JsonSerializerOptions
            {
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            };

            partsToAnalytics = JsonSerializer.Serialize(share, options);

            // A plate containing "*" is treated as masked, so the VIN is sent as VehicleReference
            // instead. If DenatranData is missing, the plate branch is taken and gives null.
            await api.CreateAnalytic(new Analytic
            {
                ActionTypeId = 12,
                Detail = partsToAnalytics,
                FipeReference = searchResult?.VehicleData?.FipeId,
                Maker = searchResult?.DenatranData?.Maker,
                Model = searchResult?.DenatranData?.Model,
                ObvavoReference = searchResult?.VehicleData?.VersionId,
                VehicleReference = searchResult?.DenatranData?.Plate.Contains("*") ?? false
                                   ? searchResult?.DenatranData?.Vin
                                   : searchResult?.DenatranData?.Plate
            });

            textToShare += "Teltezo - Tudo sobre veículos para todos!\n Através do Teltezo, você tem acesso à dados dinâmicos e inteligentes que proporcionam processos de decisão mais assertivos e eficazes. Consulte os dados cadastrais e técnicos do veículo, códigos e preços referenciais de peças, tabela FIPE e muito mais."; 
            await js.Share("Lista de peças", textToShare);
        }

        /// <summary>
        /// Adds a part to the selection. A part already in the set is ignored.
        /// </summary>
        async Task partSelected(AftermarketPart part)
        {
            if (SelectedParts.Contains(part))
            {
                return;
            }
            SelectedParts.Add(part);
        }


        /// <summary>
        /// Opens the cheapest offer's link: through info.OpenUrl on Android mobile, otherwise
        /// through window.open in a new tab. It reads cheapestOffer, which OpenPopupCheapestOffer
        /// sets, then logs the click.
        /// </summary>
        async Task GoToSeller()
        {
            if (info.IsMobile && info.IsAndroid)
            {
                await info.OpenUrl(cheapestOffer.Permalink);
            }
            else
            {
                await js.Runtime.InvokeVoidAsync("open", cheapestOffer.Permalink, "_blank");
            }

            await api.CreateAnalytic(new Analytic
            {
                ActionTypeId = 3,
                Detail = new
                {
                    Screen = "parts",
                    Event = "go_to_seller",
                    ObvavoReference = searchResult.ObvavoId,
                    Year = searchResult.Year,
                    PrincipalPart = true,
                    PartnumberSelect = partNumberSelect,
                    MakerSelect = makerSelect,
                    NicknameId = lastNicknameIdSelect,
                    Price = string.Format(Extensions.BrasilCulture, "{0:c2}", cheapestOffer.Price),
                    IsGenuine = isGenuine
                }.ToJson()
            });

        }

        /// <summary>
        /// Hides the popup, shows the modal, then hands the cached marketplace answer to the modal
        /// component. Before that it logs the count and average price of the filtered listings.
        /// With no listings the average stays 0. A listing without a price counts as 0, so prices
        /// 100, 200 and none average 100.
        /// </summary>
        async Task OpenModalParts()
        {
            popupMercadoLivre = "display:none";
            showModal = true;
            this.StateHasChanged();

            Models.Result[] listResults = mercadoLivreResult?.Results != null && mercadoLivreResult.Results.Any()
                ? mercadoLivreResult.Results.Where(x => x.FilterResults(partNumberSelect, makerSelect)).OrderBy(x=> x.Price).ToArray()
                : new List<Models.Result>().ToArray();

            decimal precoMedio = 0;

            if (listResults.Any())
            {
                precoMedio = listResults.Select(x => x.Price.GetValueOrDefault()).Average();
            }
            await api.CreateAnalytic(new Analytic
            {
                ActionTypeId = 3,
                Detail = new
                {
                    Screen = "parts",
                    Event = "open_modal_parts_meli",
                    ObvavoReference = searchResult.ObvavoId,
                    Year = searchResult.Year,
                    NicknameId = lastNicknameIdSelect,
                    Count = listResults.Count(),
                    PrecoMedio = string.Format(Extensions.BrasilCulture, "{0:c2}", precoMedio),
                    PartnumberSelect = partNumberSelect,
                    MakerSelect = makerSelect,
                    IsGenuine = isGenuine
                }.ToJson()
            });
            // Passes the answer that OpenPopupCheapestOffer picked from the cache, along with the
            // selection fields it set.
            await modalMercadoLivre.Search(makerSelect, partNumberSelect, isGenuine, nicknameSelected, lastNicknameIdSelect, mercadoLivreResult);
        }

        /// <summary>
        /// Shows the popup for a part's cheapest matching offer, taken from the answer that
        /// HandleParts cached for the same maker and part number. It also stores the maker, part
        /// number and genuineness, which OpenModalParts and GoToSeller read later.
        /// </summary>
        async Task OpenPopupCheapestOffer(AftermarketPart part)
        {
            itemLoading = part;
            this.StateHasChanged();

            isGenuine = part.Maker == searchResult.VehicleData.MakerDescription;
            partNumberSelect = part.PartNumber;
            makerSelect = part.Maker;
            // Relies on HandleParts having already cached this part: First throws when no entry
            // matches.
            this.mercadoLivreResult = this.mercadoLivreQueries?.First(x => x.Maker == part.Maker && x.PartNumber == part.PartNumber)?.MercadoLivre;
            // OrderBy sorts a null Price before any value, so a matching listing without a price
            // comes first.
            cheapestOffer = mercadoLivreResult?.Results?.Where(x => x.FilterResults(partNumberSelect, makerSelect)).OrderBy(x=> x.Price).FirstOrDefault();
            popupMercadoLivre = "position:absolute";
            itemLoading = null;
            await api.CreateAnalytic(new Analytic
            {
                ActionTypeId = 3,
                Detail = new
                {
                    Screen = "parts",
                    Event = "click_part_ml",
                    ObvavoReference = searchResult.ObvavoId,
                    Year = searchResult.Year,
                    PrincipalPart = true,
                    PartnumberSelect = partNumberSelect,
                    MakerSelect = makerSelect,
                    NicknameId = lastNicknameIdSelect,
                    Price = string.Format(Extensions.BrasilCulture, "{0:c2}", cheapestOffer.Price),
                    IsGenuine = isGenuine
                }.ToJson()
            });

            this.StateHasChanged();
        }

        async Task SaveRevision()
        {
            await js.ShowLoading();
            // An existing budget is reloaded first. A new budget is numbered and then filled from
            // the search data. The vehicle description comes from the first source available, in
            // this order: the version data when HasObvavoNonStandardModel is true, then FIPE,
            // then the registry data.
            if (Budget.Id > 0)
            {
                Budget = await api.GetBudget(Budget.Id);
                Revision = Budget.Revisions.First();
            }
            else
            {
                Revision = new Revision();
                Budget.Observations = string.Empty;
                Budget.Number = await api.GetNextBudgetNumber();

                if (searchResult != null)
                {
                    Budget.Year = searchResult.Year.Value;
                    Budget.Plate = searchResult.DenatranData?.Plate;
                    Budget.Vin = searchResult.DenatranData?.Vin;
                    Budget.VehicleValue = searchResult.FipeData?.CurrentValue ?? 0;
                    Budget.VersionId = searchResult.VehicleData.VersionId;

                    if (HasObvavoNonStandardModel())
                    {
                        Budget.Maker = searchResult.VehicleData.MakerDescription;
                        Budget.VehicleDescription = searchResult.VehicleData.ModelDescription + " " +
                                                    searchResult.VehicleData.VersionDescription;
                    }
                    else if (HasFipe())
                    {
                        Budget.Maker = searchResult.FipeData.MakerDescription;
                        Budget.VehicleDescription = searchResult.FipeData.ModelDescription + " " +
                                                    searchResult.FipeData.VersionDescription;
                    }
                    else
                    {
                        Budget.Maker = searchResult.DenatranData.Maker;
                        Budget.VehicleDescription = searchResult.DenatranData.Model;
                    }
                }

                Budget = await api.InsertBudget(Budget);
            }

            // For new and existing budgets alike, the open revision is fetched again and its parts
            // are replaced by the current selection, so parts removed from the selection disappear
            // on save.
            Revision = await api.GetLastRevisionOpen(Budget.Id);
            Revision.RevisionParts.Clear();

            foreach (AftermarketPart part in SelectedParts)
            {
                // Amount and Price start at 0. The part's price goes to OriginalPrice and its
                // maker to OriginalMaker, which OnAfterRenderAsync reads back. The part's Id fills
                // both NicknameId and PartId, and a null PartNumber is stored as empty.
                var revisionPart = new RevisionPart { Amount = 0, Description = part.Description };
                revisionPart.PartNumber = part.PartNumber ?? string.Empty;
                revisionPart.OriginalPrice = part.Price;
                revisionPart.Price = 0;
                revisionPart.NicknameId = part.Id;
                revisionPart.PartId = part.Id;
                revisionPart.OriginalMaker = part.Maker;
                Revision.RevisionParts.Add(revisionPart);
            }

            await api.UpdateRevision(Revision);
            await js.HideLoading();
            popup.Open("Salvo!", "Lista salva.", "", "check_circle", PopStyle.Success);
        }

        /// <summary>
        /// Removes the item itself: a genuine and an aftermarket part may share an Id, and the set
        /// tells them apart by Id, Maker and PartNumber.
        /// </summary>
        async Task RemoveItem(AftermarketPart part)
        {
            SelectedParts.Remove(part);
        }

        /// <summary>
        /// Opens or closes the selected-parts list.
        /// </summary>
        void toggle()
        {
            show = !show;
        }

        void CloseModal()
        {
            showModal = false;
        }

        /// <summary>
        /// Analytics payload built by ShareToWhatsApp. System.Text.Json uses the property names as
        /// written, so the key stays the lowercase "sharedParts".
        /// </summary>
        public class Share
        {
            public string Screen { get; set; }
            public List<PartsShare> sharedParts { get; set; }
        }

        /// <summary>
        /// One entry per shared part in that payload. Prices are left out.
        /// </summary>
        public class PartsShare
        {
            public string Maker { get; set; }
            public string PartNumber { get; set; }
            public string Description { get; set; }
        }

    }
}
