-- The battle screen: on a screen wider than 2:1 the battle UI is widened by factor.
function gobal_fixScreen(go, factor)
    fixScreenFactor = factor
    print("[lua] fixScreen " .. go.name .. " x" .. string.format("%.2f", factor))
end
