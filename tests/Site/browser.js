// A desktop browser on a page of the site (jsdom, the page's own scripts running): fills the fields, presses
// the button, and prints "POSTED <url>" and the reply when the page posted its form, or "STOPPED" when its
// scripts kept the form from posting.
//   node browser.js URL BUTTON [FIELD=VALUE ...]
// BUTTON and FIELD are the end of an element's id (the button's value also names it).
const { JSDOM, CookieJar, VirtualConsole } = require("jsdom");
const [url, button, ...fields] = process.argv.slice(2);
const agent = "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0.0.0 Safari/537.36";
const cookies = new CookieJar();
let posted = false;

function find(document, name) {
	return [...document.querySelectorAll("[id]")].find(e => e.id.endsWith(name))
		|| [...document.querySelectorAll("input[type=submit],input[type=button]")].find(e => e.value === name);
}

async function post(form, submitter) {
	posted = true;
	const target = new URL(form.getAttribute("action") || url, url).href;
	const body = new URLSearchParams([...new form.ownerDocument.defaultView.FormData(form, submitter)].filter(([, v]) => typeof v === "string"));
	const reply = await fetch(target, { method: "POST", body, redirect: "manual",
		headers: { "User-Agent": agent, Cookie: cookies.getCookieStringSync(target) } });
	console.log("POSTED " + target + " " + reply.status);
	console.log(await reply.text());
	process.exit(0);
}

JSDOM.fromURL(url, { userAgent: agent, cookieJar: cookies, runScripts: "dangerously", resources: "usable",
	virtualConsole: new VirtualConsole() }).then(dom => {
	const window = dom.window;
	window.addEventListener("load", () => {
		window.HTMLFormElement.prototype.submit = function () { post(this, null); };
		window.addEventListener("submit", e => { if (!e.defaultPrevented) { e.preventDefault(); post(e.target, e.submitter); } });
		for (const field of fields) {
			const i = field.indexOf("=");
			find(window.document, field.slice(0, i)).value = field.slice(i + 1);
		}
		find(window.document, button).click();
		setTimeout(() => { if (!posted) { console.log("STOPPED"); process.exit(0); } }, 500);
	});
});
