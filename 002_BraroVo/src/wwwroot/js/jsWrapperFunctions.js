// Browser functions that JavaScriptWrapper calls as jsWrapperFunctions.<name>.
window.jsWrapperFunctions = (function () {
    // Mask patterns by CSS class: 0 is a digit, A a letter, * a letter or digit.
    const masks = {
        plate: "AAA-0*00",
        cpf: "000.000.000-00",
        cnpj: "00.000.000/0000-00",
        phone: "(00) 00000-0000",
        celular: "(00) 00000-0000",
        cep: "00000-000"
    };

    function applyMask(value, mask) {
        const chars = value.toUpperCase().replace(/[^A-Z0-9]/g, "");
        let result = "", i = 0;
        for (const m of mask) {
            if (i >= chars.length) break;
            const c = chars[i];
            if (m === "0" || m === "A" || m === "*") {
                const ok = m === "0" ? /\d/.test(c) : m === "A" ? /[A-Z]/.test(c) : true;
                if (!ok) break;
                result += c;
                i++;
            } else {
                result += m;
            }
        }
        return result;
    }

    function maskOf(input) {
        if (input.classList.contains("chassi")) return value => value.toUpperCase().replace(/[^A-Z0-9]/g, "").substring(0, 17);
        // The document field starts as cpf and takes the cnpj form once it has more digits.
        if (input.classList.contains("cpf") || input.classList.contains("cnpj"))
            return value => applyMask(value, value.replace(/\D/g, "").length > 11 ? masks.cnpj : masks.cpf);
        for (const name in masks) {
            if (input.classList.contains(name)) return value => applyMask(value, masks[name]);
        }
        return null;
    }

    function updateMasksNoDelay() {
        // The mask is looked up on each input, since a field's class can change (plate or chassi).
        document.querySelectorAll("input").forEach(input => {
            if (!maskOf(input) || input.dataset.masked) return;
            input.dataset.masked = "true";
            input.addEventListener("input", () => {
                const mask = maskOf(input);
                if (mask) input.value = mask(input.value);
            });
        });
    }

    return {
        showLoading: function () {
            if (document.getElementById("loading")) return;
            const overlay = document.createElement("div");
            overlay.id = "loading";
            document.body.appendChild(overlay);
        },
        hideLoading: function () {
            const overlay = document.getElementById("loading");
            if (overlay) overlay.remove();
        },
        updateMasks: function () { setTimeout(updateMasksNoDelay, 100); },
        updateMasksNoDelay: updateMasksNoDelay,
        share: function (title, text) {
            // A closed share sheet rejects; that is no error for the app.
            if (navigator.share) return navigator.share({ title: title, text: text }).catch(() => { });
            if (navigator.clipboard) return navigator.clipboard.writeText(text);
        },
        generateFipeChart: function (realValues, hasPrediction, predictedValues, categories, min) {
            const container = document.getElementById("chart");
            if (!container || !window.Chart) return;
            container.innerHTML = "";
            const canvas = document.createElement("canvas");
            container.appendChild(canvas);
            const datasets = [{ label: "Valor FIPE", data: realValues, borderColor: "#FF5601", backgroundColor: "#FF5601" }];
            if (hasPrediction) {
                datasets.push({ label: "Previsão", data: predictedValues, borderColor: "#FFA723", backgroundColor: "#FFA723", borderDash: [5, 5] });
            }
            new Chart(canvas, {
                type: "line",
                data: { labels: categories, datasets: datasets },
                options: { responsive: true, scales: { y: { suggestedMin: min } } }
            });
        },
        print: function () { window.print(); },
        printAndClose: function () { window.print(); window.close(); },
        printAndBack: function () { window.print(); history.back(); }
    };
})();
