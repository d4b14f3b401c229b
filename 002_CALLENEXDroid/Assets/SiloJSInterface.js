// The page's side of the SiloJSInterface bridge. ApolloClone registers its C# SiloJSInterface object in each
// chapter's WebView under the name SiloJSInterface and adds this file (after JQueryLib.js) once the page has
// finished loading. The functions below are the ones the C# calls; the calls on window.SiloJSInterface are its
// [JavascriptInterface] methods.
//
// A highlight is kept as paths of element indexes from the body (startContainer, endContainer,
// commonAncestorContainer) and character offsets into those elements' text (startOffset, endOffset). The marks
// this file adds are left out of the paths, and they do not change the text, so a path stays valid whatever
// is marked. Its id is made here when the text is selected; the C# stores it with the highlight and hands it
// back, and it is the id of the highlight's first mark, which OnHighlightSelected and TestFunction use.

// Every element of the chapter as loaded gets an id, so that the bookmark at any element can be found again.
var siloElements = document.body.querySelectorAll('*');
for (var i = 0; i < siloElements.length; i++) {
    if (!siloElements[i].id) siloElements[i].id = 'silo' + i;
}

function IsMark(node) {
    return node.nodeType === 1 && (node.classList.contains('silo-highlight') || node.classList.contains('silo-search'));
}

function Children(element) {
    return Array.prototype.filter.call(element.children, function (child) { return !IsMark(child); });
}

// The element that holds node, above any mark.
function ContainerOf(node) {
    while (node.nodeType !== 1 || IsMark(node)) node = node.parentNode;
    return node;
}

function PathOf(element) {
    var path = [];
    for (; element !== document.body; element = element.parentNode) path.unshift(Children(element.parentNode).indexOf(element));
    return path;
}

function ElementAt(path) {
    var element = document.body;
    path.forEach(function (index) { element = Children(element)[index]; });
    return element;
}

// How many characters of element's text come before the point (node, offset).
function TextOffset(element, node, offset) {
    var range = document.createRange();
    range.setStart(element, 0);
    range.setEnd(node, offset);
    return range.toString().length;
}

// The text node and offset in it that lie offset characters into element's text.
function PointAt(element, offset) {
    var walker = document.createTreeWalker(element, NodeFilter.SHOW_TEXT);
    var node = null;
    while (walker.nextNode()) {
        node = walker.currentNode;
        if (offset <= node.length) return { node: node, offset: offset };
        offset -= node.length;
    }
    return { node: node, offset: node.length };
}

// Wraps characters from..to of a text node in a span of the given class and colour.
function Mark(node, from, to, className, colour) {
    var text = node.splitText(from);
    text.splitText(to - from);
    var mark = document.createElement('span');
    mark.className = className;
    mark.style.backgroundColor = colour;
    text.parentNode.insertBefore(mark, text);
    mark.appendChild(text);
    return mark;
}

document.addEventListener('selectionchange', function () {
    var selection = window.getSelection();
    if (selection.rangeCount === 0 || selection.isCollapsed) return;
    var range = selection.getRangeAt(0);
    var start = ContainerOf(range.startContainer);
    var end = ContainerOf(range.endContainer);
    window.SiloJSInterface.OnSelectionChanged(JSON.stringify({
        // The time in milliseconds, kept within a C# int.
        id: Date.now() % 2147483647,
        text: selection.toString(),
        startContainer: PathOf(start),
        startOffset: TextOffset(start, range.startContainer, range.startOffset),
        endContainer: PathOf(end),
        endOffset: TextOffset(end, range.endContainer, range.endOffset),
        commonAncestorContainer: PathOf(ContainerOf(range.commonAncestorContainer))
    }));
});

// A stored or selected highlight (the C# Highlight's JSON fields) as its id and a range of this page.
function ParseHighlight(highlight) {
    var start = PointAt(ElementAt(highlight.startContainer), highlight.startOffset);
    var end = PointAt(ElementAt(highlight.endContainer), highlight.endOffset);
    var range = document.createRange();
    range.setStart(start.node, start.offset);
    range.setEnd(end.node, end.offset);
    return { id: highlight.id, range: range };
}

// Marks the highlight's text; a tap on it reports its id. isNew is false for the reader's own selection and
// true for a stored highlight: both are marked alike.
function HighlightNodes(isNew, highlight) {
    var range = highlight.range;
    var walker = document.createTreeWalker(document.body, NodeFilter.SHOW_TEXT);
    var parts = [];
    while (walker.nextNode()) {
        var node = walker.currentNode;
        if (!range.intersectsNode(node)) continue;
        parts.push([node, node === range.startContainer ? range.startOffset : 0, node === range.endContainer ? range.endOffset : node.length]);
    }
    parts.forEach(function (part) {
        if (part[1] >= part[2]) return;
        var mark = Mark(part[0], part[1], part[2], 'silo-highlight', 'yellow');
        if (!document.getElementById(String(highlight.id))) mark.id = String(highlight.id);
        mark.onclick = function () { window.SiloJSInterface.OnHighlightSelected(highlight.id); };
    });
    window.getSelection().removeAllRanges();
}

function LoadHighlight(json, isNew) {
    HighlightNodes(isNew, ParseHighlight(JSON.parse(json)));
}

// Answers with the element's offset from the top of the page, in CSS pixels, to scroll the chapter to.
function TestFunction(id, chapter) {
    var element = document.getElementById(id);
    if (element) window.SiloJSInterface.ScrollToOffset(element.getBoundingClientRect().top + window.pageYOffset, window.devicePixelRatio, chapter);
}

// top is the reading point and height the top of this chapter, both in device pixels within all chapters.
// Answers with the last element of the chapter that starts at or above the reading point (or its first one).
function GetBookmarkPosition(top, height) {
    var offset = (parseFloat(top) - parseFloat(height)) / window.devicePixelRatio;
    var element = siloElements[0];
    for (var i = 0; i < siloElements.length; i++) {
        if (siloElements[i].getBoundingClientRect().top + window.pageYOffset <= offset) element = siloElements[i];
    }
    if (element) window.SiloJSInterface.GetCurrentBookmarkId(element.id, element.textContent);
}

// Marks each occurrence of keyword, ignoring case. BookReader lists one hit per text node of the chapter file that
// holds it, numbering them from the last: the first occurrence in the n-th of N such nodes gets the id
// Reality(N-1-n). A highlight's marks split a text node of the file into pieces, which are taken together again.
function HighlightAllOccurencesOfString(keyword) {
    RemoveAllHighlights();
    if (!keyword) return;
    keyword = keyword.toLowerCase();
    var walker = document.createTreeWalker(document.body, NodeFilter.SHOW_TEXT);
    var runs = [], run = null;
    while (walker.nextNode()) {
        var node = walker.currentNode;
        if (!run || ContainerOf(node) !== ContainerOf(run.pieces[run.pieces.length - 1])) runs.push(run = { pieces: [], starts: [], text: '' });
        run.pieces.push(node);
        run.starts.push(run.text.length);
        run.text += node.data;
    }
    runs = runs.filter(function (run) { return run.text.toLowerCase().indexOf(keyword) >= 0; });
    runs.forEach(function (run, n) {
        var at = [], mark;
        for (var i = run.text.toLowerCase().indexOf(keyword); i >= 0; i = run.text.toLowerCase().indexOf(keyword, i + keyword.length)) at.push(i);
        // From the last occurrence and piece back: each piece keeps the text before what is marked in it.
        for (var k = at.length - 1; k >= 0; k--) {
            for (var p = run.pieces.length - 1; p >= 0; p--) {
                var from = Math.max(at[k] - run.starts[p], 0), to = Math.min(at[k] + keyword.length - run.starts[p], run.pieces[p].length);
                if (from < to) mark = Mark(run.pieces[p], from, to, 'silo-search', 'orange');
            }
        }
        mark.id = 'Reality' + (runs.length - 1 - n);
    });
}

// Takes away the marks of HighlightAllOccurencesOfString; the reader's highlights stay.
function RemoveAllHighlights() {
    var marks = document.querySelectorAll('span.silo-search');
    for (var i = 0; i < marks.length; i++) {
        var parent = marks[i].parentNode;
        while (marks[i].firstChild) parent.insertBefore(marks[i].firstChild, marks[i]);
        parent.removeChild(marks[i]);
        parent.normalize();
    }
}

window.SiloJSInterface.LoadHighlightsFromCS();
